using UnityEngine;
using System.Collections;

public class Lantern : MonoBehaviour {
	/// <summary>
	/// The label.
	/// </summary>
	private UILabel _label;
	
	/// <summary>
	/// The text.
	/// </summary>
	private string _text;
	
	/// <summary>
	/// The text encoding.
	/// </summary>
	private string _textEncoding;
	
	/// <summary>
	/// The index.
	/// </summary>
	private int index;
	
	/// <summary>
	/// The speed.
	/// </summary>
	public float speed = 0.5f;
	
	/// <summary>
	/// The color code.
	/// </summary>
	public string colorCode = "FFFF00";

	// Use this for initialization
	void Start () {
		_label = GetComponent<UILabel> ();

		_text = _label.text;

		StartCoroutine (inv());
	}
	
	IEnumerator inv()
	{
		while(true)
		{
			// speed is the number of seconds per step, so smaller values move faster.
			yield return new WaitForSeconds(speed);
			
			// Any text other than what was last written counts as new text, and the highlight
			// restarts at the first character.
			if(_label.text != _textEncoding)
			{
				_text = _label.text;

				index = 0;
			}
			
			string start = _text.Substring(0, index);
			
			string cc = string.Empty;
			
			if(index < _text.Length)
			{
				cc = _text.Substring(index, 1);
			}
			
			string end = string.Empty;
			
			if(index + 1 < _text.Length)
			{
				end = _text.Substring(index + 1, _text.Length - index - 1);
			}
			
			// Wraps the current character in NGUI colour tags. For "ABC" at index 1 this gives
			// "A[FFFF00]B[-]C".
			_textEncoding = start + "[" + colorCode + "]" + cc +"[-]" + end;
			
			_label.text = _textEncoding;
			
			index ++;
			
			if(index >= _text.Length)
			{
				index = 0;
			}
			
		}
	}
}
