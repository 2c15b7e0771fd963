using UnityEngine;

public class Gate : MonoBehaviour
{
    LevelController controller;
    bool unlockable;

    [SerializeField] MemoryOrder memGame; //reference the minigame script

    [SerializeField] GameObject memGameParent; //allows sctipt to display or hide the game so that pattern creation solved by referencing the canvas

    [SerializeField]
    Material onMaterial, offMaterial;

    [SerializeField]
    bool playGame = true;

    [SerializeField]
    GameObject onParticles;

    [SerializeField] string nextLevel;

    MeshRenderer render;

    // Start is called before the first frame update
    void Start()
    {
        controller = FindObjectOfType<LevelController>();
        render = GetComponent<MeshRenderer>();

        
    }

    // Update is called once per frame
    void Update()
    {
        // Unlock state is recomputed every frame, so losing fragments to a hit relocks the gate.
        if (controller.fragmentsCollected < controller.fragmentsRequired)
        {
            unlockable = false;
        }
        else if (controller.fragmentsCollected >= controller.fragmentsRequired)
        {
            unlockable = true;
        }

        if (unlockable)
        {
            render.material = onMaterial;
            onParticles.SetActive(true);
            
        }
        else
        {
            render.material = offMaterial;
            onParticles.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider other) //activates a memory game
    {
        
        if (other.gameObject.tag == "Player" && unlockable)
        {
            // stops player movement during minigame
            other.GetComponent<Player>().ToggleInput(false);

            if (playGame == true)
            {
                memGameParent.SetActive(true); // calls the game to the player

                memGame.ActivateMemoryGame();
            }

            else
            {
                // nextLevel must name a scene included in the build.
                LevelSceneManager.Instance.LoadScene(nextLevel);


            }
        }
                    

                
    }
}
