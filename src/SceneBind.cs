using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class SceneBindAttribute:Attribute
{
	public readonly string Name;
	public readonly bool IncludeInactive;

	public SceneBindAttribute(string name = null, bool includeInactive = false)
	{
		Name = name;
		IncludeInactive = includeInactive;
	}

	public SceneBindAttribute(bool includeInactive) : this(null, includeInactive)
	{
	}
}

public static class SceneBindContainer
{
	/// <summary>
	/// Fills each [SceneBind] field of target with the first component of the field's type under root,
	/// or in the whole scene, whose object has the given name.
	/// </summary>
	public static void BindObjects(object target, Transform root = null)
	{
		foreach (var field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			var bind = field.GetCustomAttribute<SceneBindAttribute>();
			if (bind == null) continue;
			var found = root == null
				? UnityEngine.Object.FindObjectsOfType(field.FieldType, bind.IncludeInactive)
				: root.GetComponentsInChildren(field.FieldType, bind.IncludeInactive);
			field.SetValue(target, found.FirstOrDefault(o => bind.Name == null || o.name == bind.Name));
		}
	}
}
