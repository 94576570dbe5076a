/*
 * Hashtable-based nodes and lists with path lookup: GetObject splits a path on '>' and walks it,
 * and the typed getters cast the result with as. XMLNodeList adds stack-style Pop and Push.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Node хэш с полем path что бы получить объект по пути
/// пример xml.GetNode("mymenu>level") - объект level бекдет доступен
/// если в пути встречаются массивы указывается через '>'
/// </summary>
public class XMLNode : Hashtable
{
	public XMLNode()
	{
	}
	
	public XMLNodeList GetNodeList(string path)
	{
		return GetObject(path) as XMLNodeList;
	}

	public XMLNode GetNode(string path)
	{
		return GetObject(path) as XMLNode;
	}

	public string GetValue(string path)
	{
		return GetObject(path) as string;
	}
	
	private object GetObject(string path)
	{
		string[] pathTree = path.Split(new char[] {'>'});
	
		XMLNode currNode = this;
		XMLNodeList currList = null;
		
		bool currentIsArray = false;
		for (int i = 0; i < pathTree.Length; i++)
		{
			// A segment after a list key is an integer index, so "items>2" returns element 2 of
			// items; a non-numeric segment makes int.Parse throw.
			if (currentIsArray)
			{
				currNode = (XMLNode)currList[int.Parse(pathTree[i])];
				currentIsArray = false;
				continue;
			}
			else
			{
				object node = currNode[pathTree[i]];
				// A missing key gives null, and any value that is not a list ends the walk and is
				// returned at once.
				if (node is ArrayList)
				{
					currList = (XMLNodeList)(node as ArrayList);
					currentIsArray = true;
					continue;
				}
				else
				{
					return node;
				}
			}
		}
		
		if (currentIsArray)
			return currList;
		else
			return currNode;
	}
}

public class XMLNodeList : ArrayList
{
	public XMLNode Pop()
	{
		XMLNode currItem = null;
		// Pop on an empty list throws, because index Count - 1 is -1.
		currItem = (XMLNode)this[this.Count - 1];
		this.Remove (currItem);
		return currItem;
	}
	
	public int Push (XMLNode item)
	{
		this.Add (item);
		return this.Count;
	}
}
