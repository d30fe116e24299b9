/*
 * Declares an empty EditorCoroutines class inside a namespace of the same name.
 */
using UnityEditor;
using UnityEngine;

namespace EditorCoroutines
{
	public class EditorCoroutines
	{

	}
}
