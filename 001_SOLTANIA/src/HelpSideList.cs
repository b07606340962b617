/*
 * Subclass of DScrollList that adds only an empty public constructor.
 */
using UnityEngine;

public class HelpSideList : DScrollList {
    public HelpSideList() {
    }
}
