/*
 * Word-wraps a TextMesh's text to roughly maxLineChars characters per line. Start first turns each
 * '/' into a line break. FormatString then splits the text on spaces and puts a newline before any
 * word that would push the running count past the limit.
 */
using UnityEngine;

namespace Utility
{
	public class TextEnter : MonoBehaviour 
	{
		private string result = string.Empty;
		private TextMesh tm = null;
		private string[] words = null;
		private int charCount = 0;
		
		public int maxLineChars = 30;
		
		// Use this for initialization
		void Start () 
		{
		 	tm = GetComponent<TextMesh>();
			string tmp = tm.text.Replace("/","\n");
			
			tm.text = tmp;

			
			
			FormatString();
		}
		
		// Update is called once per frame
		void Update () 
		{

		}

		[ContextMenu("Format String")]
		void FormatString()
		{
			tm 		 = gameObject.GetComponent<TextMesh>();
			string tmp = tm.text;
						
			charCount 		  = 0;
			
			words = tmp.Split(' ');
			
			result = string.Empty;
			for (int i = 0; i < words.Length; ++i)
			{
				string word = words[i].Trim();
				// Each word counts its length plus one space, and after a wrap the count restarts
				// from that word alone.
				charCount += word.Length + 1;
				
				
				if (i == 0)
					result = words[0];
				else if (charCount <= maxLineChars)
					result += " " + word;
				else
				{
					charCount = word.Length + 1;
					result += "\n" + word;
				}
			}
			tm.text = result;
		}
	}
}
