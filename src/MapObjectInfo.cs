/*
 * Holds one map XML entry. LoadFromXmlNode fills the string fields, parses position, optional
 * scale and rotation from comma lists, and casts the integer type attribute to ObjectType.
 * MapManager later sets GameObject and may rewrite Info.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Xml;

public class MapObjectInfo {
    public ObjectType	Type;
    
    /// <summary>
    /// Set by MapManager once the entry's object is instantiated; stays null until then.
    /// </summary>
    public GameObject	GameObject;
    
    public string		Name			= string.Empty;
    
    public string		Prefab			= string.Empty;
    
    public string		Material		= string.Empty; 
    
    public string		Textures		= string.Empty;
    
    /// <summary>
    /// Its meaning depends on Type: guard flags for colliders, light or flare settings, and for
    /// decorations the nearest collider number once MapManager replaces it.
    /// </summary>
    public string		Info			= string.Empty;
    
    public Vector3      Position		= Vector3.zero;
    
    public Vector3      Scale			= Vector3.one;
    
    public Quaternion   Rotation		= Quaternion.identity;
    
    public void LoadFromXmlNode(XmlNode node){
        this.Name		= Helper.Xml.LoadAttributeString(node, "name");
        this.Prefab		= Helper.Xml.LoadAttributeString(node, "prefab");
        this.Material	= Helper.Xml.LoadAttributeString(node, "material");
        this.Textures	= Helper.Xml.LoadAttributeString(node, "textures");
        this.Info		= Helper.Xml.LoadAttributeString(node, "info");
        // Position and rotation have no default here: an empty string makes float.Parse throw.
        this.Position	= StringToVecter3(Helper.Xml.LoadAttributeString(node, "position"));
        
        string scaleString = Helper.Xml.LoadAttributeString(node, "scale");
        // When no scale is given, the entry keeps Vector3.one.
        if(scaleString != string.Empty)
            this.Scale = StringToVecter3(scaleString);
        
        this.Rotation	= StringToQuaternion(Helper.Xml.LoadAttributeString(node, "rotation"));
        this.Type		= (ObjectType)Helper.Xml.LoadAttributeInt(node, "type");
    }
    
	/// <summary>
	/// Expects "x,y,z" with dot decimals, read the same in every locale.
	/// </summary>
	private Vector3 StringToVecter3(string str){
        string[] datas = str.Split(new char[]{','});
		float x = float.Parse(datas[0], CultureInfo.InvariantCulture);
		float y = float.Parse(datas[1], CultureInfo.InvariantCulture);
		float z = float.Parse(datas[2], CultureInfo.InvariantCulture);
        return new Vector3(x,y,z);
    }

	/// <summary>
	/// Expects "x,y,z,w" quaternion components, not Euler angles, and uses them as given without
	/// normalizing.
	/// </summary>
	private Quaternion StringToQuaternion(string str){
        string[] datas = str.Split(new char[]{','});
		float x = float.Parse(datas[0], CultureInfo.InvariantCulture);
		float y = float.Parse(datas[1], CultureInfo.InvariantCulture);
		float z = float.Parse(datas[2], CultureInfo.InvariantCulture);
        float w = float.Parse(datas[3], CultureInfo.InvariantCulture);
        return new Quaternion(x,y,z,w);
    }   
}
