/// <summary>
/// Item moved between Cell020 cells; its Awake is empty.
/// </summary>
public class Item020 : Element
{

    void Awake()
    {
    }


}
