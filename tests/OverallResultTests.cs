using System.Linq;
using DataVariables1;
using ImageVariableClass;
using Xunit;

namespace Security.Tests
{
    // Job 15: Iint_Results clears every tool kind's result flags and the total; OK_NG_Total_Result
    // sets the total when any counted flag of any kind is set, and only then.
    public class OverallResultTests
    {
        [Fact]
        public void Total_is_set_by_any_counted_flag_of_any_kind_and_cleared_by_Iint_Results()
        {
            var c = Station.New();
            var data = new DataVariables();
            var shape = new Shape_Matching { Count_Location_Tool = 2 };
            var find = new Shape_Matching { Count_Location_Tool = 2 };
            var qr = new QR_Code { Count_QR_Code_Tool = 2 };
            var one = new One_Code { Count_One_Code_Tool = 2 };
            var blob = new Bolb { Count_Tool = 2 };
            var pairs = new Measure_Pairs1D { Count_Tool = 2 };
            var ncc = new Ncc_Matching { Count_Tool = 2 };
            var centre = new Measurement_Center { Count_Tool = 2 };
            var circle = new Region_Circle { Count_Tool = 2 };
            var flags = new[] { shape.Location_Test_Ok_NG_Array, find.Location_Test_Ok_NG_Array, qr.P_str_List_QR_Code_Test_OK_NG,
                                one.P_str_List_One_Code_Test_OK_NG, blob.Test_Ok_NG_Array, pairs.Test_Ok_NG_Array, ncc.Test_Ok_NG_Array,
                                centre.Test_Ok_NG_Array, circle.Test_Ok_NG_Array };
            bool Total() { c.OK_NG_Total_Result(data, shape, find, qr, one, blob, pairs, ncc, centre, circle); return data.Total_Test_OK_NG; }

            foreach (var f in flags) for (int i = 0; i < f.Length; i++) f[i] = true;
            data.Total_Test_OK_NG = true;
            c.Iint_Results(data, shape, find, qr, one, blob, pairs, ncc, centre, circle);
            Assert.False(data.Total_Test_OK_NG);
            Assert.All(flags, f => Assert.DoesNotContain(true, f.Take(100)));

            data.Total_Test_OK_NG = true;
            Assert.False(Total());                // reset first, nothing set
            for (int k = 0; k < flags.Length; k++)
            {
                flags[k][2] = true;               // beyond the two counted tools
                Assert.False(Total());
                flags[k][1] = true;               // last counted tool
                Assert.True(Total(), "kind " + k);
                c.Iint_Results(data, shape, find, qr, one, blob, pairs, ncc, centre, circle);
            }
        }
    }
}
