/*
 * Base for scene controllers: Start finds a PMiniGame for pbase if none is assigned, then calls
 * init for subclass setup.
 */
using UnityEngine;

public class SceneBase : MonoBehaviourBase
{
    public PMiniGame pbase;

	protected virtual void Awake()
	{
	}

    protected virtual void Start()
    {
        if (!pbase)
        {
            pbase = GameObject.FindObjectOfType<PMiniGame>();
        }
        init();
    }

    protected virtual void init()

    {
    }
}
