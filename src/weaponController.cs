/*
 * Declares the GUI state values and radar screen positions, numbered from 0, with custom as 9.
 */
using System;
[Serializable]
public enum GUIStates : int { startup = 0, playing = 1, stopped = 2, stunned = 3, noradar = 4, store = 5, }
[Serializable]
public enum radarLocationValues : int { topLeft = 0, topCenter = 1, topRight = 2, middleLeft = 3, middleCenter = 4, middleRight = 5, bottomLeft = 6, bottomCenter = 7, bottomRight = 8, custom = 9, }
