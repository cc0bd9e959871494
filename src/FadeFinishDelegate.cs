/*
 * Parameterless callback that FadeOut hands to the fade coroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void FadeFinishDelegate();
