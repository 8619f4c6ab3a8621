/*
 * Declares a callback type that takes one Hashtable and returns nothing.
 */
using System.Collections;

public delegate void DelegatePesponse(Hashtable ht2);
