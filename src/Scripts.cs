/// <summary>
/// Registry of the running managers and scene scripts. Each one puts itself here when it is created.
/// </summary>
public static class Scripts {
	public static AudioManager audioManager;
	public static CameraScript cameraScript;
	public static InputManager inputManager;
	public static InterfaceScript interfaceScript;
	public static LevelScript levelScript;
	public static MedalsManager medalsManager;
	public static MenuScript menuScript;
	public static ObstacleManager obstacleManager;
	public static PickupManager pickupManager;
	public static PoolManager poolManager;
}
