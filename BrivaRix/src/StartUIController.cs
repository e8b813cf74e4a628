/*
 * Declares an empty class with no members, so nothing here runs.
 */
using UnityEngine;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;

public class StartUIController {}
