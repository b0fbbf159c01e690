/// <summary>
/// The steps of the Morton fight; each MortonAction is one of these, and MortonActionManager switches
/// to an action by its type.
/// </summary>
public enum MortonActionType
{
	RegularShoot,
	SonInFrontOfMorton,
	SonRunsBackToMorton,
	CallSupport,
	MortonGoesUp,
	PushMorton,
	RageMode
}
