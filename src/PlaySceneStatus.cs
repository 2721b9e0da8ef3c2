/// <summary>
/// States of the playground scene. Order matters: BGMove scrolls from EnterScene on and
/// Mng_VehiclePool spawns from InPlay on.
/// </summary>
public enum PlaySceneStatus {
	// One waiting state under three names: Mng_Scene_Playground's setter and EnterInPlaySlowly
	// wait for the Start button in Start, Mng_UI and EscaperForPG test ReadyForPlay, and BGMove
	// scrolls the road from EnterScene on; nothing ever sets the other two names.
	Start,
	EnterScene = Start,
	ReadyForPlay = Start,
	Setting,
	InPlay,
	QuickRdy,
	AfterPlay
}
