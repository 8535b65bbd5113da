using UnityEngine;

/// <summary>
/// Keeps the version text and logo of the scene setup in use.
/// </summary>
public class SceneSetupVersion : MonoBehaviour
{
    [SerializeField]
    private Sprite versionLogo;
    [SerializeField]
    private string version = "???";

    public string Version => version;
    public Sprite VersionLogo => versionLogo;

    /// <summary>
    /// Set values from data of the currently instantiated SceneSetup.
    /// </summary>
    public void SetVersion(SceneSetup sceneSetup)
    {
        // Copies references, so the logo sprite is shared with the scene setup.
        version = sceneSetup.version;
        versionLogo = sceneSetup.versionLogo;
    }
}
