/*
 * Finds the main, observer and satellite cameras by tag, caching each on its first successful
 * lookup. It switches which camera is enabled and loads a skybox material for an environment onto
 * each camera. The enable methods read the cached fields directly, so a camera only takes part
 * once its getter has found it. Until then it is skipped without error.
 */
using UnityEngine;


public sealed class CameraManager : Singleton<CameraManager>
{
    private Camera m_CameraSatellite;
    private Camera m_CameraObserver;
    private Camera m_CameraMain;


    private CameraManager() {}


    private Camera findCamera(Tags tag)
    {
        GameObject go = GameObject.FindGameObjectWithTag(tag.ToString());
        // Null when no object has the tag; the field then stays null and the getter searches again
        // on the next call.
        if (go == null)
            return null;
        return go.camera;
    }


    /// <summary>
    /// The main camera is never disabled here, so enableObserver and enableSatellite leave it in
    /// its current state.
    /// </summary>
    private void disableAll()
    {
        if(m_CameraSatellite != null)
            m_CameraSatellite.enabled = false;
        if(m_CameraObserver != null)
            m_CameraObserver.enabled = false; 
    }


    public void enableMain()
    {
        enable(m_CameraMain);
    }


    public void enableObserver()
    {
        enable(m_CameraObserver);
    }


    public void enableSatellite()
    {
        enable(m_CameraSatellite);
    }


    private void enable(Camera camera)
    {
        disableAll();
        if(camera != null)
            camera.enabled = true;
    }


    public Camera getMain()
    {
        if (m_CameraMain == null)
            m_CameraMain = findCamera(Tags.MainCamera);
        return m_CameraMain;
    }


    public void enableObserverAudioListener()
    {
        // Requires an AudioListener component on the observer camera object.
        AudioListener listener = getObserver().GetComponent<AudioListener>();
        listener.enabled = true;
    }


    public Camera getObserver()
    {
        if (m_CameraObserver == null)
            m_CameraObserver = findCamera(Tags.Observer);
        return m_CameraObserver;
    }


    public Camera getSatellite()
    {
        if (m_CameraSatellite == null)
            m_CameraSatellite = findCamera(Tags.Satellite);
        return m_CameraSatellite;
    }


    public void setEnvironment(Environment environment)
    {
        setEnvironment(getSatellite(), environment);
        setEnvironment(getObserver(), environment);
        setEnvironment(getMain(), environment);
    }


    private void setEnvironment(Camera camera, Environment environment)
    {
        if (camera == null)
            return;

        // An enum value X loads the material at Resources path "skyboxes/x/x", lowercased for both
        // folder and file.
        string env = environment.ToString().ToLower();
        Material material = (Material) Resources.Load("skyboxes/" + env + "/" + env, typeof(Material));
        // A missing material leaves the camera's current skybox in place.
        if (material == null)
            return;
        camera.GetComponent<Skybox>().material = material;
    }
}
