/// <summary>
/// Page ids; GameProgressData.SceneIndex holds the one of the page last left (MainScene.Scroll reads 2..9).
/// </summary>
public enum PageNumber
{
	Main = 1,
	P001 = 2,
	P002 = 3,
	P003 = 4,
	P005 = 5,
	P004 = 6,
	DanceScene = 7,
	PhotoScene = 8,
	EatScene = 9,
}
