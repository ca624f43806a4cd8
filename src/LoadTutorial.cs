using UnityEngine;

/// <summary>
/// Button that sets SceneLoader's scene to 2 and then asks it to change scene.
/// </summary>
public class LoadTutorial : MoWButton {

    public override void ButtonPressed()
    {
        //switch our scene
        SceneLoader.instance.scene = 2;
        SceneLoader.instance.ChangeScene();
    }
}
