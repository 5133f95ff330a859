/*
 * Drives the free-look camera. The back button in the top-left corner switches back to playing.
 * While the state is observing or edit, Update turns a one-finger drag into camera rotation and a
 * two-finger pinch into zoom on the ObserveCamera taken from the camera manager's observer.
 * Rotation and zoom each keep their previous touch position or distance in fields so that only the
 * change since the last frame is applied.
 */
using UnityEngine;

public sealed class UILevelObserving : AbstractUI
{
    private const string c_MouseWheel = "Mouse ScrollWheel";
    private const string c_MouseX = "Mouse X";
    private const string c_MouseY = "Mouse Y";
    private const string c_MouseF = "Fire1";
    private Rect m_ButtonBackRect;
    public PushButtonStyle m_ButtonBack;
    private ObserveCamera m_ObserveCamera;
    private Vector2 m_PositionPrevious;
    private float m_DistancePrevious;

    public UILevelObserving()
    {
    }

    private void Awake()
    {
        float l_Size = Screen.height * UIDefinitions.m_ScorePanelHeight;
        m_ButtonBackRect = new Rect(10, 10, l_Size, l_Size);

        // The component is looked up by name and cast with as, so the result is null if the
        // component is not an ObserveCamera.
        m_ObserveCamera = Singleton<CameraManager>.Instance.getObserver().GetComponent("ObserveCamera") as ObserveCamera;
        m_PositionPrevious = Vector2.zero;
        m_DistancePrevious = 0;
    } 

    protected override void drawUI()
    {
        if (drawButton(m_ButtonBackRect, m_ButtonBack))
        {
            Singleton<StatesManager>.Instance.play();
        }
    }

    public new void Update()
    {
        base.Update();
        // Input is processed in both the observing and the edit states; every other state skips
        // it.
        if (!Singleton<StatesManager>.Instance.isObserving() && !Singleton<StatesManager>.Instance.isEdit())
        {
            return;
        }

        processTouchInputs();
    }

    private void processMouseInputs()
    {
        if (Input.GetButton(c_MouseF))
        {
            // Mouse movement is scaled by 10, and the vertical axis is negated before rotating.
            m_ObserveCamera.Rotate(Input.GetAxis(c_MouseX) * 10, -Input.GetAxis(c_MouseY) * 10);
        }

        // Zoom is applied every call; the wheel axis is zero when there is no scroll, so no scroll
        // means no zoom.
        m_ObserveCamera.Zoom(Input.GetAxis(c_MouseWheel) * 5);
    }

    /// <summary>
    /// Three or more touches are ignored.
    /// </summary>
    private void processTouchInputs()
    {
        //One touch means Rotation
        if (Input.touchCount == 1)
        {
            processRotate();
        }
        //Two touch means Zoom
        else if (Input.touchCount == 2)
        {
            processZoom();
        }
    }

    private void processRotate()
    {
        Touch l_Touch = Input.GetTouch(0);

        switch (l_Touch.phase)
        {
            case TouchPhase.Began:
                // A new touch only records its start point, and it clears the pinch distance.
                m_PositionPrevious = l_Touch.position;
                m_DistancePrevious = 0;
                break;
            case TouchPhase.Moved:
                // The rotation is the movement since the last frame divided by 5. For example, a
                // 50 px drag to the right rotates by (10, 0).
                m_ObserveCamera.Rotate((l_Touch.position - m_PositionPrevious) / 5);
                m_PositionPrevious = l_Touch.position;
                break;
        }
    }

    private void processZoom()
    {
        Touch l_TouchA = Input.GetTouch(0);
        Touch l_TouchB = Input.GetTouch(1);

        // When either finger has just landed, only the baseline distance is taken. This keeps the
        // first zoom from using a stale distance left over from an earlier pinch.
        if (l_TouchA.phase == TouchPhase.Began || l_TouchB.phase == TouchPhase.Began)
        {
            m_DistancePrevious = Vector2.Distance(l_TouchA.position, l_TouchB.position);
            return;
        }
       
        float l_Distance = Vector2.Distance(l_TouchA.position, l_TouchB.position);
        // Spreading the fingers from 200 px to 260 px apart zooms by (260 - 200) * 0.1 = 6;
        // pinching closer gives a negative value.
        m_ObserveCamera.Zoom((l_Distance - m_DistancePrevious) * 0.1f);

        m_DistancePrevious = l_Distance;
    }

    protected override GameState getState()
    {
        return GameState.Observing;
    }

    protected override bool? isBackgroundBlured()
    {
        return false;
    }

    protected override void quit()
    {
        Singleton<StatesManager>.Instance.play();
    }

    protected override void refresh()
    {
    }
}
