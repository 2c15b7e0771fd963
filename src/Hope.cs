using UnityEngine;

public class Hope : MonoBehaviour
{
    public LevelController levelcontrol;
    // Start is called before the first frame update
    void Start()
    {
        levelcontrol = FindObjectOfType<LevelController>();

        gameObject.GetComponent<MeshRenderer>().enabled = false;//Making the hope not render initially and be unable to be collided with
        gameObject.GetComponent<BoxCollider>().enabled = false;
        

        
    }

    // Update is called once per frame
    void Update()
    {
        // Hope only appears when every fragment in the scene is held. The check is exact equality,
        // so dropping any fragment hides it again from collision checks only after reload.
        if (levelcontrol.fragmentsCollected == levelcontrol.fragmentsInScene)
        {
            gameObject.GetComponent<MeshRenderer>().enabled = true;//Making the hope render later and be able to be collided with
            gameObject.GetComponent<BoxCollider>().enabled = true;
        }
    }
}
