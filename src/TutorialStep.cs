/*
 * Holds the data for one tutorial step, edited in the Inspector: its animation type, a delay of 0
 * to 10 seconds before it plays, a pointer direction, and the Transforms the pointer uses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public enum TutorialStepType
{
    None,
    Click,
    Close,
    Drag,
}
public enum PointAtDirection
{
    Down,
    Up,
    Left,
    Right,
    UpLeft,
    UpRight,
    DownLeft,
    DownRight,
    Non,
}

[Serializable]
public class TutorialStep
{
    public string stepDescription;
    [Range(0, 10)]
    public float delay;
    public TutorialStepType stepType;
    public PointAtDirection pointAtDirection;

    /// <summary>
    /// The first point is where the pointer starts and where input is allowed; Drag steps move
    /// through the remaining points in order.
    /// </summary>
    public List<Transform> positionPoints;
}
