/// <summary>
/// Damage state of the player car, from undamaged to the last stage.
/// </summary>
public enum MyCarStatus {
	BrandNew,
	Dmg1,
	Dmg2,
	Dmg3
}
