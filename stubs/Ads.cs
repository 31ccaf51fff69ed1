// Stand-ins for the two ad components that the scripts add by name. Ads are not rebuilt here:
// each only says that it was asked for an ad.
public class HeyzapAdding : UnityEngine.MonoBehaviour
{
    public virtual void Start()
    {
        print("HeyzapAdding: asked for an ad");
    }
}

public class LeadBoltAdding : UnityEngine.MonoBehaviour
{
    public virtual void Start()
    {
        print("LeadBoltAdding: asked for an ad");
    }
}
