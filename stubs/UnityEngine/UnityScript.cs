/*
 * Placeholder, not Unity's UnityScript runtime: the namespace UnityScript.Lang, which
 * workerBehavior names in a using directive and from which it calls nothing.
 */
namespace UnityScript.Lang {

	public static class placeholder {
	}
}
