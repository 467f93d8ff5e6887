/*
 * Holds a static Instance slot and a public GameSpeed that defaults to 30.
 */
using UnityEngine;

public class GamePlay : MonoBehaviour
{
    public static GamePlay Instance;
    public float GameSpeed = 30f;
}
