// Stand-in for the Unity engine UI (UnityEngine.UI): the widgets the menus and the race screen set.
namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
    public Color color = Color.white;
}

public class Text : Graphic
{
    public string text = "";
}

public class Image : Graphic { }

public class Selectable : MonoBehaviour
{
    public bool interactable = true;
}

public class Button : Selectable { }

public class Slider : Selectable
{
    public float value;
}

public class InputField : Selectable
{
    public string text = "";
}
