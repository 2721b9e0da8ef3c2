/// <summary>
/// Kind of traffic vehicle; Mng_VehiclePool places a bus differently from a normal car.
/// </summary>
public enum KindOfVehicle {
	Normal,
	Bus
}
