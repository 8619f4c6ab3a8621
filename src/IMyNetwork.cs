/*
 * Contract to post a Hashtable to a url, passing a DelegatePesponse alongside it.
 */
using System.Collections;

public interface IMyNetwork
{
	void PostMessage(string url, DelegatePesponse reqDelegate, Hashtable ht);
}
