/*
 * Base for immediate-mode GUI screens, each tied to a GameState. Update reads the shared keys only
 * while that state is active, and OnGUI draws only then, or in any state for GameState.NoMatter
 * screens. Sizes and rectangles are computed from the Screen dimensions on first request and then
 * cached. invalidate() sets one static flag shared by every subclass, and the first screen to draw
 * afterwards calls refresh() and clears it. Each drawn frame also switches the camera's BlurEffect
 * to match the subclass's isBackgroundBlured answer.
 */
using UnityEngine;

public abstract class AbstractUI: Singleton<AbstractUI>
{
   /// <summary>
   /// Passed as the caption so style-based buttons, repeat buttons and toggles show only their
   /// GUIStyle graphics.
   /// </summary>
   private const string c_Empty = "";

   /// <summary>
   /// Null until first use, then kept for the object's lifetime, so a later change of resolution
   /// keeps the old values.
   /// </summary>
   private float? m_SizeIcon;
   private float? m_SizeButtonBig;
   private float? m_SizeButton;
   private Rect? m_RectangleWindow;
   private Rect? m_RectangleDialog;
   /// <summary>
   /// Static, so a single invalidate() reaches every screen, but only the first active screen that
   /// draws consumes it.
   /// </summary>
   private static bool m_IsInvalidated;
   
   protected abstract GameState getState();

   protected abstract void refresh();

   protected abstract void drawUI();

   protected abstract void quit();

   protected float getButtonSize()
   {
      if (m_SizeButton == null) {
         // For example, a 1080-pixel-high screen and a ratio of 0.05 give a 54-pixel button.
         m_SizeButton = Screen.height * UIDefinitions.m_ButtonSize;
      }
      return (float)m_SizeButton;
   }

   protected float getButtonSizeBig()
   {
      if (m_SizeButtonBig == null) {
         // Twice the normal button size, computed separately so each cache fills on its own first
         // call.
         m_SizeButtonBig = Screen.height * UIDefinitions.m_ButtonSize * 2;
      }
      return (float)m_SizeButtonBig;
   }

   protected float getIconSize()
   {
      if (m_SizeIcon == null) {
         m_SizeIcon = Screen.height * UIDefinitions.m_GroupIconSize * 2;
      }
      return (float)m_SizeIcon;
   }

   protected Rect getRectangleWindow()
   {
      if (m_RectangleWindow == null) {
         // The border fraction is applied on each side. With 0.05 on a 1920x1080 screen, this
         // gives x 96, y 54, width 1728 and height 972.
         m_RectangleWindow = new Rect(UIDefinitions.m_WindowBorder * Screen.width, UIDefinitions.m_WindowBorder * Screen.height,
                                      Screen.width - 2 * (UIDefinitions.m_WindowBorder * Screen.width), 
                                      Screen.height - 2 * (UIDefinitions.m_WindowBorder * Screen.height));
      }
      return (Rect)m_RectangleWindow;
   }

   protected Rect getRectangleDialog()
   {
      if (m_RectangleDialog == null) {
         // The same inset as the window, using the dialog border fraction.
         m_RectangleDialog = new Rect(UIDefinitions.m_DialogBorder * Screen.width, UIDefinitions.m_DialogBorder * Screen.height,
                                      Screen.width - 2 * (UIDefinitions.m_DialogBorder * Screen.width), 
                                      Screen.height - 2 * (UIDefinitions.m_DialogBorder * Screen.height));
      }
      return (Rect)m_RectangleDialog;
   }

   protected bool drawButton(Rect rectangle, string text)
   {
      // The key is translated before drawing; the result is true only in the frame the button is
      // clicked.
      return GUI.Button(rectangle, Singleton<TranslationsManager>.Instance.translate(text));
   }

   protected bool drawButton(Rect rectangle, AbstractButtonStyle style)
   {
      // Resolves the style object to a GUIStyle and forwards to the caption-less overload.
      return drawButton(rectangle, style.get());
   }

   private bool drawButton(Rect rectangle, GUIStyle style)
   {
      return GUI.Button(rectangle, c_Empty, style);
   }

   protected void drawText(Rect rectangle, string text, GUIStyle style)
   {
      GUI.Label(rectangle, Singleton<TranslationsManager>.Instance.translate(text), style);
   }

   protected bool drawRepeatButton(Rect rectangle, Texture texture)
   {
      // Unlike GUI.Button, this returns true on every frame the button is held.
      return GUI.RepeatButton(rectangle, texture, Singleton<StylesManager>.Instance.getStyleDefault());
   }

   protected bool drawRepeatButton(Rect rectangle, AbstractButtonStyle style)
   {
      return GUI.RepeatButton(rectangle, c_Empty, style.get());
   }

   protected void drawTexture(Rect rectangle, PushButtonStyle style, bool isPressed)
   {
      // Chooses the pressed or normal texture; it only draws and reports no clicks.
      GUI.DrawTexture(rectangle, (isPressed == false) ? style.normalButton : style.pressedButton);
   }

   protected bool drawToggledButton(Rect rectangle, bool value, AbstractButtonStyle style)
   {
      return GUI.Toggle(rectangle, value, c_Empty, style.get());
   }

   private bool isConsoleButtonPressed()
   {
      // Works in debug builds only, on key-down of either backquote or Menu.
      return Definitions.isDebug() && (Input.GetKeyDown(KeyCode.BackQuote) || Input.GetKeyDown(KeyCode.Menu));
   }
   
   private bool isQuitButtonPressed()
   {
      // Triggers on release, so holding Escape quits only once.
      return Input.GetKeyUp(KeyCode.Escape);
   }

   private bool isEnterButtonPressed()
   {
      return Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Return);
   }

   private bool isEditorButtonPressed()
   {
      return Definitions.isDebug() && Input.GetKeyDown(KeyCode.Tab);
   }

   protected void Update()
   {
      // Keys are read once a frame, and only while this screen's state is active, so other screens
      // ignore them.
      if (Singleton<StatesManager>.Instance.isState(getState()) == true) {
         processCommonInput();
      }
   }

   private void OnGUI()
   {
      // GameState.NoMatter screens draw in any state.
      if (getState() == GameState.NoMatter || Singleton<StatesManager>.Instance.isState(getState()) == true) {
         // Refresh comes before drawing so this frame already shows the updated data.
         if (m_IsInvalidated == true) {
            refresh();
            m_IsInvalidated = false;
         }
         updateBlur();
         drawUI();
      }
   }

   private void processCommonInput()
   {
      // The else-if chain handles at most one command per frame: console first, then quit, then
      // Enter.
      if (isConsoleButtonPressed()) {
         Console.changeVisibility();
      }
      else if (isQuitButtonPressed()) {
         quit();
      }
      else if (isEnterButtonPressed()) {
         ok();
      }
   }

   public static void invalidate()
   {
      m_IsInvalidated = true;
   }

   /// <summary>
   /// A null result leaves the blur effect as it is, while true or false forces it.
   /// </summary>
   protected virtual bool?isBackgroundBlured()
   {
      return null;
   }

   private void updateBlur()
   {
      // Without a camera or a BlurEffect on it, there is nothing to switch.
      if (Camera.current == null) {
         return;
      }
      BlurEffect effect = Camera.current.GetComponent<BlurEffect>();
      if (effect == null) {
         return;
      }
      bool? isBlured = isBackgroundBlured();
      if (isBlured != null) {
         effect.enabled = (bool)isBlured;
      }
   }

   protected bool hasTouch(Rect rectangle)
   {
      foreach (Touch touch in Input.touches) {
         // Each touch is flipped into GUI coordinates first, so it can match the rectangle; any
         // single matching touch is enough.
         if (rectangle.Contains(inverseTouch(touch))) {
            return true;
         }
      }
      return false;
   }

   private Vector2 inverseTouch(Touch touch)
   {
      Vector2 position = touch.position;
      // Touch y grows upward but GUI y grows downward, so on a 1080-pixel screen y 100 becomes
      // 980.
      return new Vector2(position.x, Screen.height - position.y);
   }

   /// <summary>
   /// Called when Enter is released; it does nothing unless a subclass overrides it.
   /// </summary>
   protected virtual void ok()
   {
   }
}
