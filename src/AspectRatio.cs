/*
 * Declares two enums with explicit integer values: Platform numbers ten targets from 1 to 10, and
 * AspectRatio lists screen shapes, with AspectOthers as zero.
 */
using UnityEngine;

public enum Platform {
    iPhone = 1,
    WebPlayer = 2,
    iPad = 3,
    iPhoneRetina = 4,
    Standalone = 5,
    Android = 6,
    FlashPlayer = 7,
    NaCl = 8,
    iPadRetina = 9,
    iPhone5 = 10
}

public enum AspectRatio {// Only Standalone
    
    AspectOthers = 0,
    Aspect4by3 = 43,
    Aspect16by9 = 169,
    Aspect5by4 = 54,
    Aspect16by10 = 1610,
    Aspect3by2 = 32,
    Aspect9by16 = 916,
    AspectCustom1024x600 = 1024600,
    AspectCustom800x480 = 800480
}
