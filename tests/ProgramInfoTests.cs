/*
 * Checks ProgramInfo's tag format and the round trip of a test record through the sample
 * workspace, which Create copies fresh for each test.
 */
using System;
using System.IO;
using System.Linq;
using BUS;
using Xunit;
using static GUI.Tests.Workspace;

namespace GUI.Tests
{
    public class ProgramInfoTests
    {
        public ProgramInfoTests()
        {
            Create();
        }

        [Fact]
        public void TagsAreReadByTheirWholeName()
        {
            // Each value is wrapped in an opening and a closing tag of its name, so several values
            // can share one line.
            string line = ProgramInfo.AddTagValue("DataSetName", "Sample") + ProgramInfo.AddTagValue("Name", "AAA_SVR");
            Assert.Equal("<DataSetName>Sample</DataSetName><Name>AAA_SVR</Name>", line);
            // Name must not match inside DataSetName, and a tag that is absent gives an empty
            // string, not null.
            Assert.Equal("AAA_SVR", ProgramInfo.GetTagValue(line, "Name"));
            Assert.Equal("", ProgramInfo.GetTagValue(line, "Status"));
        }

        [Fact]
        public void TestInfoIsLoadedWithItsTrainingAndSavedInPlace()
        {
            MarkFinished("BBB_StepSVR");
            ProgramInfo.LoadTestInfo("BBB_StepSVR");
            Assert.Equal("Step SVR", ProgramInfo.StockModel);
            Assert.Equal(5, ProgramInfo.NumDaysBefore);
            Assert.Equal("Waiting", ProgramInfo.status);
            Assert.Equal(new DateTime(2025, 3, 13), ProgramInfo.TestingStartDate);
            // Training files sit under Model and are named by the training's name, an underscore,
            // then the file name.
            Assert.Equal(Path.Combine("Model", "BBB_StepSVR_Model.txt"), ProgramInfo.TrainingFile("Model.txt"));

            ProgramInfo.status = "Finished";
            ProgramInfo.result = ProgramInfo.AddTagValue("TestingMAPE", "1.500");
            // Deleting before saving keeps a single record per name; the count of four non-empty
            // lines shows that no copy was added.
            ProgramInfo.DeleteTestInfo("BBB_StepSVR");
            ProgramInfo.SaveTestInfo("BBB_StepSVR");
            Assert.Equal(4, ProgramInfo.GetListTestInfo().Count(line => line != ""));
            ProgramInfo.LoadTestInfo("BBB_StepSVR");
            Assert.Equal("Finished", ProgramInfo.status);
            Assert.Equal("1.500", ProgramInfo.GetTagValue(ProgramInfo.result, "TestingMAPE"));
            Assert.Equal(new DateTime(2025, 7, 30), ProgramInfo.TestingEndDate);
        }
    }
}
