/*
 * Four compass directions clockwise from North, then None at value 4.
 */
using System;

[Serializable]
public enum MazeDirection 
{
	North,
	East, 
	South,
	West,
	None,
}
