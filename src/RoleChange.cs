/*
 * Activates only the rolePairs entry whose name matches the selected role key in GameProgressData,
 * hides all others, and keeps the match in role for subclasses.
 */
using UnityEngine;

public class RoleChange : MonoBehaviour
{
    public GameObject[] rolePairs = new GameObject[0];
    public GameObject role;

    public void Start()
    {
        foreach (var roleObj in rolePairs)
        {
            if (roleObj.name != Singleton<GameProgressData>.Instance.SelectRoleKey )
            {
                roleObj.SetActive(false);
            }
            else
            {
                roleObj.SetActive(true);
                // With no match, role keeps its previous value; with several matches, each stays
                // active and the last one is kept.
                role = roleObj;
            }
        }
    }
}
