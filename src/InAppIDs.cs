/*
 * Serializable set of store item identifiers for iOS and macOS, each with a standard and a PRO
 * variant and an Apple ID.
 */
using UnityEngine;

[System.Serializable]
public class InAppIDs
{
	public string IOSItemID;
	public string IOSItemAppleID;
	public string IOSItemID_PRO;
	public string IOSItemAppleID_PRO;
	public string MacOSItemID;
	public string MacOSItemAppleID;
	public string MacOSItemID_PRO;
	public string MacOSItemAppleID_PRO;
	
    public string ID { get { return string.Empty; } }
	public string AppleID {get { return string.Empty; }
	}
}
