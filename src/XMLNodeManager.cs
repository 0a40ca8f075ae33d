/*
 * Defines SavedType, a serializable record of timed locations and an order of ints, and RoleXML,
 * which holds one and moves it to and from XML. SaveXML and LoadXML pass the whole object through
 * GameUtils, while LoadType and LoadOrder walk XML elements by hand and append to savedType.
 * CreateNode builds such elements one text child at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

[Serializable]
public class SavedType
{
    /// <summary>
    /// One entry: a time, a location text and a danced flag.
    /// </summary>
    [Serializable]
    public class InnerType
    {
        public float time;
        public string location = string.Empty;
        public bool danced;

        public InnerType(float time, string location)
        {
            this.time = time;
            this.location = location;
            
        }

        /// <summary>
        /// Parameterless constructor used by LoadType, which then fills fields one by one.
        /// </summary>
        public InnerType()
        {
            
        }
    }
    public List<InnerType> typeList = new List<InnerType>();
    public List<int> orderList = new List<int>();

    /// <summary>
    /// Empties both lists; LoadType and LoadOrder only append, so call this first to replace rather
    /// than extend the data.
    /// </summary>
    public void Clear()
    {
        typeList.Clear();
        orderList.Clear();
    }
}

public class RoleXML : MonoBehaviour
{
    public SavedType savedType = new SavedType();
	// Use this for initialization
	void Start () 
    {
	    
	}

    public void SaveXML(string filePath)
    {
        GameUtils.SaveToXml(filePath, savedType);
    }

    /// <summary>
    /// Returns a new object and leaves savedType unchanged; the as cast gives null if the loaded
    /// object is not a SavedType.
    /// </summary>
    public SavedType LoadXML(string filePath)
    {
        return GameUtils.LoadFromXml(filePath, typeof(SavedType)) as SavedType;
    }
    /// <summary>
    /// Appends an element with the given name holding value as text, for example a time element
    /// with text 1.5.
    /// </summary>
    public void CreateNode(XmlDocument xmlDoc, XmlNode parentNode,
                          string name, string value)
    {
        XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, name, null);
        node.InnerText = value;
        parentNode.AppendChild(node);
    }

    /// <summary>
    /// Each child of typeListNode becomes one entry; its time and location children are read, other
    /// children are ignored, and danced stays false.
    /// </summary>
    public void LoadType(XmlElement typeListNode)
    {
        XmlNodeList entries = typeListNode.ChildNodes;
        for (int i = 0; i < entries.Count; i++)
        {
            XmlElement entryNode = (XmlElement)entries[i];
            SavedType.InnerType type = new SavedType.InnerType();
            foreach (XmlNode field in entryNode.ChildNodes)
            {
                if (field.Name == "time")
                {
                    // Read with the invariant culture that the saved file is written in, whatever the locale.
                    type.time = float.Parse(field.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (field.Name == "location")
                {
                    type.location = field.InnerText;
                }
                else
                {
                    
                }
            }
            savedType.typeList.Add(type);
        }
    }

    /// <summary>
    /// Each child's text is parsed as an int and appended in document order.
    /// </summary>
    public void LoadOrder(XmlElement orderListNode)
    {
        foreach (XmlNode orderNode in orderListNode.ChildNodes)
        {
            savedType.orderList.Add(int.Parse(orderNode.InnerText));
        }
    }

}
