/*
 * One entry of a scene list in the inspector; it holds no data of its own.
 */
[System.Serializable]
public class SceneData
{
}
