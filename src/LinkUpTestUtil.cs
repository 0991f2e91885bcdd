/*
 * Provides static test helpers: a test directory, a report subfolder, and entry points that export
 * a LinkBoard, keyed by a numeric suffix, as data or as JSON array text.
 */
using System.Text;
using UnityEngine;

public static class LinkUpTestUtil {
    public static string TestFileDir = "D:/doc/pelravo/projects/linkup_1/test";
    public static string ReportFileDir = "/report/";

    public static void exportLinkBoardData(LinkBoard linkBoard, int suffix) {

    }

    public static void exportLinkBoardDataToJsonArray(LinkBoard linkBoard, int suffix) {

    }

    public static string buildJsonArrayTextOfDimension2(int[,] array) {
        StringBuilder sb = new StringBuilder();
        

        return sb.ToString();
    }

}
