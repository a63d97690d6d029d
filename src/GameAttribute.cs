/*
 * Exposes a life count through a static instance assigned in Start.
 */
using UnityEngine;

public class GameAttribute : MonoBehaviour
{
    // 游戏生命值
    public int life = 1;    

    public static GameAttribute instance;
    private void Start()
    {
        // Null until Start runs; the last object to start wins.
        instance = this;
    }
}
