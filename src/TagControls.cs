/*
 * String constants named Obstacle, Ground and Player, each equal to its own name.
 */
using UnityEngine;

public class TagControls : MonoBehaviour {

    public const string Obstacle = "Obstacle";
    public const string Ground = "Ground";
    public const string Player = "Player";

}
