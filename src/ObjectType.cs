/// <summary>
/// The kinds of object that the drone and rover logic tell apart.
/// </summary>
public enum ObjectType { Pushable, Pickable, Magnet }
