[System.Serializable]
public class ShotData {
}
