/*
 * Hero status callbacks: one for a change from prev to next, one for an unchanged status.
 */
using UnityEngine;

public delegate void HB_StatusChangeHandler (GameObject sender, HB_HeroStatus prev, HB_HeroStatus next);
public delegate void HB_StatusKeepHandler (GameObject sender, HB_HeroStatus cur);
