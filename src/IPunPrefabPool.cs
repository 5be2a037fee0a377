/*
 * Pool contract that creates GameObjects from a prefab id, position and rotation, and destroys
 * them.
 */
using UnityEngine;

public interface IPunPrefabPool
{
	GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

	void Destroy(GameObject gameObject);
}
