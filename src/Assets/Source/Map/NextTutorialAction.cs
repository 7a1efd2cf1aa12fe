/*
 * A serializable EventDelegate subtype, used as a tutorial step's follow-up action; it adds no
 * members.
 */
using System;

[Serializable]
public class NextTutorialAction : EventDelegate
{
}
