/*
 * Plain data holder for one letter string with finished and created flags.
 */
using UnityEngine;

public class LetterData
{
	public LetterData()
	{
		
	}
	
    public string strLetter;
 	
  	public bool isFinsh;
	
	public bool isCreate;

}
