/*
 * Runs inspector-set UnityEvents by name. AnimationActions holds a list of named AnimationAction
 * entries, and its InvokeAnimationAction(string) fires each entry whose name matches the argument.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class AnimationAction
{
	public string name;
	public ActionEvent actionEvent = new ActionEvent();

	[System.Serializable]
	public class ActionEvent : UnityEvent{	}
	
	public void InvokeAnimationAction()
	{
		actionEvent.Invoke ();
		Debug.Log ("xxz invoke animation");
	}
}

public class AnimationActions : MonoBehaviour {

	public AnimationAction[] events;

	/// <summary>
	/// Scans every entry rather than stopping at the first match, so entries with duplicate names
	/// all fire. Null entries and null events are skipped, and a name with no match does nothing.
	/// </summary>
	public void InvokeAnimationAction(string name){
        Debug.Log("xxz invoke animation = "+name);
        if (events != null && events.Length > 0)
        {
           
            for (int i = 0; i < events.Length; i++)
            {
                if (events[i] != null)
                {
                    if (events[i].actionEvent != null)
                    {
                        if (events[i].name == name)
                        {
                            events[i].InvokeAnimationAction();
                        }
                    }
                }
            }
        }
	}
}
