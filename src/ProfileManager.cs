using UnityEngine;

public class ProfileManager : MonoBehaviour
{
    public static ProfileManager Instance;
    /// <summary>
    /// Each Awake overwrites Instance, so the last instance to wake wins.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
