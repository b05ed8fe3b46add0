/// <summary>
/// A button callback. UIHelper routes the button to the receiver by the method's name
/// (Method.Name).
/// </summary>
public delegate void UIButtonHandler();
