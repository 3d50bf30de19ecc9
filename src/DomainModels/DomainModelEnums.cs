/*
 * Enums for action timing, cardinality, deleting behavior and event type. RollBack carries the
 * Description Rollback.
 */
using System.ComponentModel;

namespace Zenranix.Modeler.DomainModels
{
	public enum ActionMoment
	{
		Before,
		After
	}

	public enum Cardinality
	{
		One,
		Many
	}

	public enum DeletingBehavior
	{
		DeleteMeAndReferences,
		DeleteMeButKeepReferences,
		DeleteMeIfNoReferences
	}

	public enum EventType
	{
		Create,
		Commit,
		Delete,
		[Description("Rollback")]
		RollBack
	}
}
