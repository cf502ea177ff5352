/*
 * Plain serializable record holding a hero's name and three float stats.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[Serializable]
public class UserHeroStats
{
    public string name;
	public float damage;
    public float magSize;
    public float fireRate;
}
