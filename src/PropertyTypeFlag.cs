/*
 * Byte flags where GameAndActor, three, equals Game one combined with Actor two.
 */
using System;

[Flags]
public enum PropertyTypeFlag : byte
{
	None = 0,
	Game = 1,
	Actor = 2,
	GameAndActor = 3
}
