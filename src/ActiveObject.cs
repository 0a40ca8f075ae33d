using System.Collections.Generic;
using uFrame;
using UnityEngine;

/// <summary>
/// Registry of named object lists. Lookups scan the lists in order and return the first match.
/// </summary>
public class ActiveObject : PrefabSingleton<ActiveObject>
{

    [System.Serializable]
    public class ActiveOption
    {
        public string listName;
        public List<Object> objList = new List<Object>();
    }

    [System.Serializable]
    public class RAnimationTargetOption : ReorderableList<ActiveOption> { }

    public RAnimationTargetOption activeList = new RAnimationTargetOption();

    private void Start()
    {
    }

    /// <summary>
    /// 오브젝트를 활성화 합니다.
    /// </summary>
    /// <param name="objName"> 오브젝트 이름 </param>
    public void ActiveGameObject(string objName)
    {
        GameObject _obj = FindGameObject(objName);
        // A name that is not found only logs an error.
        if (_obj)
        {
            _obj.SetActive(true);
        }
    }

    /// <summary>
    /// 오브젝트를 비활성화 합니다.
    /// </summary>
    /// <param name="objName"> 오브젝트 이름 </param>
    public void DisActiveGameObject(string objName)
    {
        GameObject _obj = FindGameObject(objName);
        if (_obj)
        {
            _obj.SetActive(false);
        }
    }

    public Object FindObject(string objName)
    {
        foreach (var element in activeList.List)
        {
            foreach (var obj in element.objList)
            {
                // The Unity null check skips destroyed or unassigned entries.
                if (obj && objName == obj.name)
                {
                    return obj;
                }
            }
        }

        Debug.LogError("No Object" + objName);
        return null;
    }

    public Object FindObject(string listName, int index)
    {
        var list = GetList(listName);
        if (list == null || index < 0 || index >= list.Count)
        {
            Debug.LogError("Out of list");
            return null;
        }

        // May be any Object, not only a GameObject.
        return list[index];
    }


    /// <summary>
    /// 리스트 명에 해당하는 오브젝트를 리턴 합니다.
    /// </summary>
    /// <param name="listName"> 리스트 명! 주의! </param>
    /// <param name="index"> 리스트에서 열거할 인덱스 </param>
    /// <returns>GameObject</returns>
    public GameObject FindGameObject(string listName, int index)
    {
        var list = GetList(listName);
        if (list == null || index < 0 || index >= list.Count)
        {
            Debug.LogError("Out of list");
            return null;
        }

        // Null when the entry is not a GameObject, even if the index is valid.
        return list[index] as GameObject;
    }

    /// <summary>
    /// 오브젝트 리스트를 검색하여 해당되는 오브젝트를 리턴합니다.
    /// 리스트 중 같은 이름이 존재하는 경우 검색이 되지 않습니다!! 주의!!!
    /// </summary>
    /// <param name="objName"> 오브젝트 명 </param>
    /// <returns> GameObject </returns>
    public GameObject FindGameObject(string objName)
    {
        foreach (var element in activeList.List)
        {
            foreach (var obj in element.objList)
            {
                // Takes the first name match across all lists. A non-GameObject with that name
                // yields null rather than a later GameObject.
                if (obj && objName == obj.name)
                {
                    return obj as GameObject;
                }
            }
        }

        Debug.LogError("No Object" + objName);
        return null;
    }

    /// <summary>
    /// 오브젝트 리스트를 검색하여 해당되는 오브젝트의
    /// 컴포넌트를 가져옵니다.
    /// </summary>
    /// <typeparam name="T"> 컴포넌트 </typeparam>
    /// <param name="objName"> 오브젝트 명 </param>
    /// <returns></returns>
    public T FindGameObject<T>(string objName) where T : Component
    {
        GameObject obj = FindGameObject(objName);
        if (obj)
        {
            // Null when the object lacks T, and no error is logged in that case.
            return obj.GetComponent<T>();
        }

        Debug.LogError("No Object" + objName);
        return null;
    }

    /// <summary>
    /// 리스트 명에 일치하는 리스트를 리턴합니다.
    /// </summary>
    /// <param name="listName"> 리스트 명 </param>
    /// <returns> List<Object> </returns>
    public List<Object> GetList(string listName)
    {
        foreach (var element in activeList.List)
        {
            // Only the first list with a given name is reachable.
            if (listName == element.listName)
            {
                return element.objList;
            }
        }

        Debug.LogError("No Object" + listName);
        return null;
    }
}
