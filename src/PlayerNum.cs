/// <summary>
/// The kind of Player_Movement.pNum; nothing reads it yet.
/// </summary>
public enum PlayerNum {}
