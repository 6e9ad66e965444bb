/*
 * Pairs a contract with the derivative security types listed for it, and prints both on one line
 * with the types in brackets.
 */
namespace IBApi
{
    public class ContractDescription
    {
        public Contract Contract { get; set; }
        public string[] DerivativeSecTypes { get; set; }

        public ContractDescription()
        {
            // Gives a fresh Contract so ToString has one to print; DerivativeSecTypes stays null
            // until set.
            Contract = new Contract();
        }

        public ContractDescription(Contract contract, string[] derivativeSecTypes)
        {
            this.Contract = contract;
            this.DerivativeSecTypes = derivativeSecTypes;
        }

        public override string ToString()
        {
            return this.Contract.ToString() + " derivativeSecTypes [" + string.Join(", ", this.DerivativeSecTypes) + "]";
        }
    }
}
