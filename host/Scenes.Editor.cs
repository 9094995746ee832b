// The scene table's editor part (see Scenes.cs): the level editor and the grid viewer, tools that no scene of the
// game loads (start them with --scene). Their files are in the user's Desktop and Documents folders, as the code says.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // gridsEditorController builds the cells and axis handles (prefabs) and saves and loads Desktop/mahjongGrids.txt;
        // LevelParamsUI edits the level data that LevelDataEditor saves to Documents/leveldata.txt.
        static Obj[] GridsEditor()
        {
            return new[]
            {
                O("Main Camera", "Camera", "CameraControll"),
                O("gridsEditorController", "gridsEditorController")
                    .Set("gridsEditorController", "EmptyCellPrefab", "prefab:Editor/emptyCell")
                    .Set("gridsEditorController", "axisCubeControllerPrefab", "prefab:Editor/AxisCube")
                    .Set("gridsEditorController", "maxSize", new Vector3(3, 2, 3))
                    .Set("gridsEditorController", "_camera", "find:Main Camera"),
                O("LevelParams", "LevelDataEditor", "LevelParamsUI"),
            };
        }

        // GridBuilder shows a grid of Documents/mahjongGrids.txt (arrows step through them) or, in generator mode, the
        // shape that the shape, orientation and dimension labels name.
        static Obj[] GridViewer()
        {
            return new[]
            {
                O("Main Camera", "Camera", "Controllers.CameraController", "CameraControll"),
                O("GridBuilder", "GridBuilder")
                    .Set("GridBuilder", "_gridName", "find:LabelGridName")
                    .Set("GridBuilder", "CubePrefab", "prefab:Prefabs/Tile")
                    .Set("GridBuilder", "boundSize", new Vector3(10, 6, 10))
                    .Set("GridBuilder", "CubesGap", 1.1f)
                    .Set("GridBuilder", "maxDim", 4)
                    .Set("GridBuilder", "gridCamera", "find:Main Camera")
                    .Set("GridBuilder", "GeneratorContainer", "find:GeneratorContainer")
                    .Set("GridBuilder", "arrowLeft", "find:arrowLeft").Set("GridBuilder", "arrowRight", "find:arrowRight")
                    .Set("GridBuilder", "cubesHolder", null),
                O("UI Root", "UIPanel").Kids(
                    O("LabelGridName", "UILabel", "copyLabelTextToBuffer"),
                    O("Build", "UILabel", "gridViewerBuild").Set("UILabel", "text", "Build")
                        .Set("gridViewerBuild", "_gridName", "find:LabelGridName").Set("gridViewerBuild", "_GridBuilder", "find:GridBuilder"),
                    Arrow("arrowLeft", -1), Arrow("arrowRight", 1),
                    Mode("Predefined", false, "Generator"), Mode("Generator", true, "Predefined"),
                    O("GeneratorContainer").Kids(
                        O("LabelShapeNameVal", "UILabel"), O("LabelOrientVal", "UILabel"), O("LabelDimVal", "UILabel"),
                        Choice("line", "CheckboxShape"), Choice("cube", "CheckboxShape"), Choice("plate", "CheckboxShape"),
                        Choice("X", "CheckboxOrient"), Choice("Y", "CheckboxOrient"), Choice("Z", "CheckboxOrient"),
                        Choice("2", "CheckBoxDim"), Choice("3", "CheckBoxDim"), Choice("4", "CheckBoxDim"))),
            };
        }

        static Obj Arrow(string name, int coef)
        {
            return O(name, "UISprite", "arrowInGridsSeacher")
                .Set("arrowInGridsSeacher", "coef", coef).Set("arrowInGridsSeacher", "_GridBuilder", "find:GridBuilder");
        }

        static Obj Mode(string name, bool generator, string other)
        {
            return O(name, "UILabel", "labelCheckBoxController").Set("UILabel", "text", name)
                .Set("labelCheckBoxController", "isGenerator", generator).Set("labelCheckBoxController", "second", "find:" + other)
                .Set("labelCheckBoxController", "_GridBuilder", "find:GridBuilder");
        }

        // A label whose text the checkbox copies into the grid name, e.g. "Shape line", "Orient Y", "Dim 3".
        static Obj Choice(string text, string checkbox)
        {
            string kind = checkbox == "CheckboxShape" ? "Shape" : checkbox == "CheckboxOrient" ? "Orient" : "Dim";
            string field = checkbox == "CheckboxShape" ? "selectedShape" : checkbox == "CheckboxOrient" ? "selectedOrientation" : "selectedDimension";
            string shown = kind == "Shape" ? "LabelShapeNameVal" : "Label" + kind + "Val";
            return O(kind + " " + text, "UILabel", checkbox).Set("UILabel", "text", text).Set(checkbox, field, "find:" + shown);
        }
    }
}
