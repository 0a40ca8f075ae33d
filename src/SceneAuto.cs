/*
 * Plays the dance without player arrangement: init starts roleController with no order for the
 * current video index and registers handlers for the autoDance, ShowPause and DanceEnd events. On
 * DanceEnd it waits 0.5 seconds, sets the video index to -1 and loads the Photo scene through the
 * loading scene.
 */
using UnityEngine;

public class SceneAuto : SceneBase
{
    public DirectorAuto roleController;
    public GameObject pause;
    bool pauseMode = false;

    /// <summary>
    /// The references are checked before base.Start, because base.Start calls init, which uses
    /// roleController at once.
    /// </summary>
    protected override void Start()
    {
        GameUtils.ASSERT(roleController != null, "bar null", false);
        GameUtils.ASSERT(pause != null, "pause null", false);
        
        base.Start();
    }

    protected override void init()
    {
        roleController.startDance(null, GameProgressData.CurrentVideoIndex);

        PrefabSingleton<GameUtils>.Instance.addEvent("autoDance", () =>
        {
            roleController.autoDance();
        }
        );

        PrefabSingleton<GameUtils>.Instance.addEvent("ShowPause", () =>
        {
           
        });

        PrefabSingleton<GameUtils>.Instance.addEvent("DanceEnd", () =>
        {
            Schedule.scheduleOnce(this.gameObject, (float a) =>
                {
                            GameProgressData.CurrentVideoIndex = -1;
                            pbase.GotoScene("Photo", "LoadingScene");
                }
            , 0.5f);
        }
        );
    }

    public void PauseDance()
    {
        // Each call flips the flag, so calls alternate between pauseDance(true) and
        // pauseDance(false).
        pauseMode = !pauseMode;
        roleController.pauseDance(pauseMode);
    }
}
