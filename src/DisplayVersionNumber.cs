/*
 * Shows the executing assembly's version in a TextMesh and rewrites it every UpdateFrequency + 2
 * fixed updates.
 */
using UnityEngine;
using System.Reflection;

public class DisplayVersionNumber : MonoBehaviour {

	TextMesh text;

	public int UpdateFrequency;

	int updateCount;

	string Content
	{
		get{
			return text.text;
		}
		set{
			text.text = value;
		}
	}

	string version;
	public string Version{
		get{
			// Read once and cached after the first access.
			if(version == null){
				version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			}
			return version;
		}
	}
	
	void Start () {
		text = GetComponent<TextMesh>();
	}

	void FixedUpdate ()
	{
		// Post-increment compares the old count, so with UpdateFrequency 3 the text is set on
		// every fifth fixed update.
		if(updateCount++ > UpdateFrequency)
		{
			if(Version != null){
				Content = Version;
			}else{
				Content = string.Empty;
			}

			updateCount = 0;
		}
	}
}
