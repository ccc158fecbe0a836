/*
 * Holds tag names as string constants, so every comparison uses one spelling. Unity tag matching
 * is exact, so each value must equal the project's tag.
 */
using System;
using UnityEngine;

public class Tags
{
    public const string PLAYER = "Player";
    public const string ACTIVATOR = "Activator";
    public const string MAPPER = "Mapper";
    public const string SMALL_OBSTACLE = "SmallObstacle";
    public const string LARGE_OBSTACLE = "LargeObstacle";
    public const string STATIC_OBSTACLE = "StaticObstacle";
    public const string MOB = "Mob";
    public const string SPAWNER = "Spawner";
}
