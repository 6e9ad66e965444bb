/*
 * Holds the commission, currency, realized profit and loss, and yield reported for one execution,
 * with ExecId as its identity: Equals and GetHashCode both use only that string.
 */
namespace IBApi
{
    public class CommissionReport
    {
        public string ExecId { get; set; }
        public double Commission { get; set; }
        public string Currency { get; set; }
        public double RealizedPNL { get; set; }
        public double Yield { get; set; }
        public int YieldRedemptionDate { get; set; }

        /// <summary>
        /// ExecId and Currency are left null, so two freshly built reports compare equal.
        /// </summary>
        public CommissionReport()
        {
            Commission = 0.0;
            RealizedPNL = 0.0;
            Yield = 0.0;
            YieldRedemptionDate = 0;
        }

        public override bool Equals(object other)
        {
            CommissionReport report = other as CommissionReport;
            if (report == null)
            {
                return false;
            }
            else
            {
                // Reference comparison, because no == operator is defined here; it skips the
                // string compare when both refer to the same instance.
                if (this == other)
                {
                    return true;
                }
                else
                {
                    // Case-sensitive ordinal comparison that treats two null ExecIds as equal, so
                    // amounts and currency never affect equality.
                    return string.Equals(this.ExecId, report.ExecId);
                }
            }
        }

        public override int GetHashCode()
        {
            int s1 = 662669467;
            // Only ExecId, the one field that Equals compares.
            s1 = s1 * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.ExecId);
            return s1;
        }
    }
}
