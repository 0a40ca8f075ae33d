/*
 * Save prompt: SaveVideo saves the manual's role data before hiding, and CancelSave only hides.
 * Both pass manual.Continue to Hide.
 */
using DG.Tweening;
using UnityEngine;

public class SavePop : NullPop
{
    public SceneManual manual;

    protected override void SuperAwake()
    {
        base.SuperAwake();
        if (!manual)
        {
            Debug.LogError("No Manual");
        }
    }


    public void SaveVideo()
    {
        manual.roleController.saveData();
        Hide(()=>{
            manual.Continue();
        }, true);
    }

    public void CancelSave()
    {
        Hide(()=>{
            manual.Continue();
        }, true);
    }
}
