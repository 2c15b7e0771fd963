using UnityEngine;
using UnityEngine.UI;

public class MemoryOrder : MonoBehaviour
{
    [SerializeField] Image[] tiles;
    [SerializeField] int orderLength = 4;
    [SerializeField] float showTime = 0.5f;

    Color bright = Color.white;
    Color dim = new Color(1, 1, 1, 0.3f);

    int[] order;
    // Even steps light order[step / 2], odd steps dim every tile; picks count once all steps are shown.
    int step;
    float stepTimer;
    int picked;

    void Update()
    {
        if (order == null || step >= order.Length * 2)
        {
            return;
        }

        stepTimer -= Time.deltaTime;
        if (stepTimer <= 0)
        {
            step++;
            ShowStep();
        }
    }

    // Called by the gate once the game's canvas is shown.
    public void ActivateMemoryGame()
    {
        order = new int[orderLength];
        for (int i = 0; i < order.Length; i++)
        {
            order[i] = Random.Range(0, tiles.Length);
        }

        step = 0;
        picked = 0;
        ShowStep();
    }

    void ShowStep()
    {
        stepTimer = showTime;
        for (int i = 0; i < tiles.Length; i++)
        {
            bool lit = step % 2 == 0 && step < order.Length * 2 && order[step / 2] == i;
            tiles[i].color = lit ? bright : dim;
        }
    }

    // Called by the tiles' buttons with the tile's index.
    public void PickTile(int index)
    {
        if (order == null || step < order.Length * 2)
        {
            return;
        }

        if (order[picked] != index)
        {
            ActivateMemoryGame();
            return;
        }

        picked++;
        if (picked == order.Length)
        {
            LevelSceneManager.Instance.NextScene();
        }
    }
}
