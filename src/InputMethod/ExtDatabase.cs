using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using System.ComponentModel;

namespace InputMethod
{
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class ExtDatabase
    {
        /// <summary>
        /// 添加图层,返回图层id   ExtDatabase AddLayer()
        /// </summary>
        /// <param name="db"></param>
        /// <param name="layerName"></param>
        /// <returns></returns>
        public static ObjectId AddLayer(this Database db, string layerName)
        {
            ObjectId layerId = ObjectId.Null;
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                LayerTable lt;
                // The table is opened for write even when the layer already exists.
                lt = trans.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable;
                LinetypeTable lineTypeTable = trans.GetObject(db.LinetypeTableId, OpenMode.ForRead) as LinetypeTable;//线型表
                if (!lt.Has(layerName))
                {
                    LayerTableRecord layer = new LayerTableRecord();
                    layer.Name = layerName;
                    layerId = lt.Add(layer);
                    trans.AddNewlyCreatedDBObject(layer, true);
                }
                else
                {
                    layerId = lt[layerName];
                }
                trans.Commit();
            }
            return layerId;
        }

        /// <summary>
        /// 添加文本  ExtDatabase AddDBText()
        /// </summary>
        /// <param name="db"></param>
        /// <param name="textString"></param>
        /// <param name="layerName"></param>
        /// <param name="height"></param>
        /// <param name="justify"></param>
        /// <param name="oblique"></param>
        /// <param name="rotation"></param>
        /// <param name="position"></param>
        /// <param name="textStyleName"></param>
        /// <param name="widthFactor"></param>
        /// <returns></returns>
        public static ObjectId AddDBText(this Database db, string textString, string layerName, double height, AttachmentPoint justify, double oblique, double rotation, Point3d position, string textStyleName, double widthFactor=0.7)
        {
            ObjectId textId = ObjectId.Null;
            ObjectId textStyleId = ObjectId.Null;
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // AddTextStyle runs its own transaction nested in this one. It commits into this
                // transaction, so the new style can be used here.
                textStyleId = AddTextStyle(db, textStyleName);

                BlockTable bt;
                bt = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                DBText text = new DBText();
                text.TextString = textString;
                text.Height = height;
                text.Oblique = oblique;
                text.Rotation = rotation;
                text.Justify = justify;
                // Both points get the same value. The text then lands on that point whether the
                // justification places it by Position or by AlignmentPoint.
                text.Position = position;//对齐点
                text.AlignmentPoint = position;
                text.TextStyleId = textStyleId;
                text.WidthFactor = widthFactor;
                // The layer is created in the active document's database, so db should be that
                // database for the name to resolve.
                text.SetLayer(layerName);

                btr.AppendEntity(text);
                trans.AddNewlyCreatedDBObject(text, true);
                trans.Commit();
                // Read after the commit. The id was set by AppendEntity and stays valid.
                textId = text.ObjectId;
            }
             return textId;
        }

        /// <summary>
        /// 添加对齐文字样式,方向是90度角时显示为Vertical垂直方向
        /// </summary>
        /// <param name="db"></param>
        /// <param name="textStyleName"></param>
        /// <returns></returns>
        public static ObjectId AddTextStyle(this Database db, string textStyleName)
        {
            ObjectId textStyleId = ObjectId.Null;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                TextStyleTable textStyleTable;
                textStyleTable = trans.GetObject(db.TextStyleTableId, OpenMode.ForRead) as TextStyleTable;
                if (!textStyleTable.Has(textStyleName))
                {
                    TextStyleTableRecord textStyle = new TextStyleTableRecord();
                    textStyle.Name = textStyleName;
                    // The font file names are the enum member names as written.
                    textStyle.BigFontFileName = eFontName.Hztxt.ToString();//大字体
                    textStyle.FileName = eFontName.Tssdeng.ToString();// 设置样式字体
                    // The table is upgraded to write only when a record is actually added, then
                    // dropped back to read.
                    textStyleTable.UpgradeOpen();
                    textStyleId = textStyleTable.Add(textStyle);
                    trans.AddNewlyCreatedDBObject(textStyle, true);
                    textStyleTable.DowngradeOpen();
                }
                else
                {
                    textStyleId = textStyleTable[textStyleName];
                }
                trans.Commit();
            }
            return textStyleId;
        }

        /// <summary>
        /// 设置图层
        /// </summary>
        /// <param name="ent"></param>
        /// <param name="layerName"></param>
        public static void SetLayer(this Entity ent, string layerName)
        {
            Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // Layer accepts only a name already in the layer table, so the layer is made sure
                // of before the assignment.
                AddLayer(db, layerName);
                ent.Layer = layerName;
                trans.Commit();
            }
        }

        static ExtDatabase()
        {
            LicenseManager.Validate(typeof(ExtDatabase));
        }
    }
}
