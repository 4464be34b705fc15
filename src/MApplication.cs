/// <summary>
/// Application-wide state: pause is set while the game menu is paused.
/// </summary>
public class MApplication
{
  public static MApplication instance = new MApplication();

  public bool pause;
}
