/*
 * Uses Records and its Bi instance to test record attachments, image thumbnails, focus marks, the
 * update log and XML import. Each test instance gets its own temp directory for files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;

namespace Pelleren.Tests
{
    public class RecordAttachTests
    {
        Records r = new Records();
        /// <summary>
        /// Each test instance gets a new GUID-named folder, keeping attachment and XML files apart.
        /// </summary>
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        [Fact]
        public void AttachmentsAndThumbnail()
        {
            string id = r.Add("A", null, 1), file = Path.Combine(dir, "a.txt");
            File.WriteAllText(file, "内容");
            r.Bi.InsertAttach(r.OrderBE, id, "合同", "a.txt", file, AttachType.File, false, "");
            string aid = r.Bi.GetAllAttach(r.OrderBE, id).Rows[0]["ID"].ToString();
            Assert.True(r.Bi.UpdateAttach(aid, "新合同", true, "b.txt"));
            Assert.Equal("新合同", r.Bi.GetAttachName(aid));
            // The renamed attachment still exports the original file content into dir.
            Assert.Equal("内容", File.ReadAllText(r.Bi.OutputAttachFile(aid, dir)));
            // IDs are passed comma-separated, and the count for id is still 1 alongside the
            // unknown x.
            Assert.Equal(1, Convert.ToInt32(r.Bi.GetAttachStatus(r.OrderBE, id + ",x").Rows[0]["AttachCount"]));
            r.Bi.DeleteAttach(aid);
            Assert.Empty(r.Bi.GetAllAttach(r.OrderBE, id).Rows);

            MemoryStream ms = new MemoryStream();
            new Bitmap(400, 600).Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            id = r.Bi.Insert(r.Order, r.Values(r.Order, "单号", "P", "图片", Convert.ToBase64String(ms.ToArray())), null, null, null);
            // The 400 by 600 portrait image comes back as a 160 by 120 thumbnail, so the source
            // ratio is not kept.
            Assert.Equal(new Size(160, 120), r.Bi.GetThumbnailImage(r.OrderBE, id).Size);
        }

        [Fact]
        public void FocusMarksAndXmlImport()
        {
            string a = r.Add("A", null, 1), b = r.Add("B", null, 2);
            r.Bi.AddFocus(r.OrderBE, new List<string> { a, b });
            r.SetUser("bob");
            r.Bi.AddFocus(r.OrderBE, new List<string> { a });
            // Both the first user and bob marked a, so its focus count is 2.
            Assert.Equal(2, r.Bi.GetFocusUserQty(r.OrderBE, a));
            // After SetUser, GetMyFocus lists only bob's marks, so only A appears.
            Assert.Equal(new[] { "A" }, r.Nos(r.Bi.GetMyFocus(r.OrderBE, "", "", 10, 1, out int total, out int real)));

            var list = r.Values(r.Order, "单号", "A2");
            // OldValue supplies the before-value, which the update log records under bob as A ->
            // A2.
            list.First(c => c.Name == "单号").OldValue = "A";
            r.Bi.Update(r.Master, list, a, null, null);
            var mark = r.Bi.GetUpdateMark(r.OrderBE, a, "A2").Tables[0].Rows;
            Assert.Equal("bob 单号: A -> A2; ", mark[0]["UserName"] + " " + mark[0]["Remark"]);

            string xml = Path.Combine(dir, "o.xml");
            File.WriteAllText(xml, "<r><o><ID>x1</ID><单号>X1</单号><Amount>3</Amount></o></r>");
            // XML element names match the column names (ID, 单号, Amount). After import the record
            // exists, and its 金额 reads 3.
            r.Bi.XMLToSQL(xml, r.Master);
            Assert.True(r.Bi.XMLRecordExist(xml, r.Master));
            Assert.Equal(3m, Convert.ToDecimal(r.Bi.GetDataByCondition(r.OrderBE, "[订单].[单号]='X1'", "").Tables[0].Rows[0]["金额"]));
        }
    }
}
