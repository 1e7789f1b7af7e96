/*
 * Declares an empty GameEvent subclass with no fields, so it carries no data beyond its type.
 */
using UnityEngine;

class CargoStorageChanedEvent : GameEvent
{
}
