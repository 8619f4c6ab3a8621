using System.Collections;

/// <summary>
/// One statistics record: built with Add(name, value), starting with "method" and "appkey", and
/// handed to DsTrack.mutableFlowNew.
/// </summary>
public class HashtableHelp : Hashtable
{
}
