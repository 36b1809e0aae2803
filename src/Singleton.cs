/// <summary>
/// Gives one shared instance of T, created on first Get.
/// </summary>
public class Singleton<T> where T : new()
{	
	public static T Get()
	{	
		
		return SingletonCreator.instance;		
	}
	class SingletonCreator 
	{
		internal static readonly T instance = new T ();
	}
	
}
