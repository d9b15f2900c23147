/*
 * Static page state read and written by both level drag scripts, plus a nine-levels-per-page
 * constant.
 */
using UnityEngine;

public class BLLvShareData 
{
    public static GameObject levelPanel;
    public static int totalPages;
    public static int curPage;
    public static int pageOffset;
    public const int kLevelsPerPage = 9;
}
