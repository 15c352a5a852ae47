/*
 * Three door states, with Locked first so it is the default value.
 */
using System;

[Serializable]
public enum DoorStateEnum
{
	Locked,
	WrongColor,
	RightColor,
}
