/*
 * Gizmo shapes, as wire or solid variants of a sphere and a cube.
 */
namespace ExitGames.Client.GUI
{
	public enum GizmoType
	{
		WireSphere,
		Sphere,
		WireCube,
		Cube
	}
}
