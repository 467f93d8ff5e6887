using UnityEngine;
using UnityEngine.UI;

public class TapsellWrapper : MonoBehaviour {
	
	private System.Action<string,string> action;
	
	/// <summary>
	/// Passes the string unchanged to the shared DeveloperInterface instance, as notifyVideo below
	/// does.
	/// </summary>
	public void notifyCtaAvailability(string str){
		DeveloperInterface.getInstance().notifyCtaAvailability(str);
	}
	
	public void notifyVideo(string str){
		DeveloperInterface.getInstance().notifyVideo(str);
	}
	
	/// <summary>
	/// Only lowercase 't' yields true; any other character, including 'T', yields false.
	/// </summary>
	private bool setBoolState(char chr){
		if(chr=='t')
			return true;
		return false;
	}
}
