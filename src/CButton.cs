/*
 * On touch, the named method is invoked by name on the chosen script, if one is set.
 */
using UnityEngine;

public class CButton : MonoBehaviour {
	
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;
	
	public void OnTouch()
	{
		if(scriptWithMethodToInvoke != null)
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0);
		}
	}
}
