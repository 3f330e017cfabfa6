/*
 * Event data holding the MovementState that a change moves to.
 */
using System;

class MovementStateChangeEventArgs : EventArgs {
	public MovementState NewState;
}
