/*
 * Holds the best score, money and last daily-claim date that LoadGame writes.
 */
using System;
using UnityEngine;

[Serializable] public class Save
{
    public int integral_max;
    public int money;
    public int time;
}
