/*
 * Enumerations for a blob's evolution trigger condition, its displayed face state, and its shape
 * kind.
 */
using UnityEngine;

public enum BlobEvoCondition
{
	OFF = 0,
	HEAT = 1,
	MOTION = 2,
	COLD = 3,
	VOLTAGE = 4,
	MIXING = 5
}

public enum BlobFaceState {
	None = 0,
	Idle = 1,
	Hit = 2,
	Drag = 3,
	Name = 4,
	Evo = 5,
	Popup = 6
}

public enum BlobShapeType {
	BLOB = 0,
	MESH = 1,
	GAS = 2
}
