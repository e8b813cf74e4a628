/*
 * Loads a Resources asset and instantiates it under the asset's name, and formats an object's
 * identity hash.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
public static class ObjectUtil {


	// 通过路径创建物体
	public static GameObject CreateObject(string path){
		Object temp = Resources.Load (path);
		GameObject obj = (GameObject.Instantiate(temp) as GameObject);
		obj.name = temp.name;
		return obj;
	}

	// 返回物体实体类对象hashcode(16进制)
	public static string GetHashCodeString(object obj){
		// Ignores any GetHashCode override and gives eight uppercase hex digits.
		return RuntimeHelpers.GetHashCode (obj).ToString("X8");
	}

}
