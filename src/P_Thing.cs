/*
 * Base holding thingKind and nowContactThingKind, with an empty, overridable ContactEvent.
 */
using UnityEngine;

public class P_Thing : MonoBehaviour {
	public ThingKind thingKind;
	public ThingKind nowContactThingKind;

	public virtual void ContactEvent(ThingKind param) {}
}
