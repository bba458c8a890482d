/*
 * Clear deletes every PlayerPrefs key, not only those listed in Keys.
 */
using UnityEngine;

public class PrefManager : MonoBehaviour {
	
	 public string[] Keys =  new string[0] ;

		[ContextMenu("Clear")]
		public void Clear(){
	  
			PlayerPrefs.DeleteAll();
		
		}
}
