/*
 * Turns motor configuration inputs into a current value and a product code in three steps: choose
 * a coordination strategy, then a phase- and voltage-specific table, then run a two-step
 * dictionary lookup. ReferenceHelper.GetReferenceandCurrent maps the coordination type to a
 * CoordinationManger subclass, which picks a ReferenceManager by phase and voltage. That table
 * maps the power rating to a current and the current to a product code; when DeratingMultiplier
 * exceeds 1, the code comes from a higher current. ReferenceHelper also bands a raw current into a
 * fixed reference and gives default power ratings. All string matching is exact and
 * case-sensitive.
 */
using ArchitectureLayer.Architecture.ElementsProvider;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace DtmCommonShared.ReferenceFiltering
{
    /// <summary>
    /// ReferenceHelper
    /// </summary>
    public class ReferenceHelper : IAccessible
    {
        /// <summary>
        /// DeratingMultiplier by default "1"
        /// </summary>
        public double DeratingMultiplier { get; set; } = 1;
        

        /// <summary>
        /// Function used to get product code and current reference.
        /// </summary>
        /// <param name="coordinationType"> CoordinationType</param>
        /// <param name="powerType">PowerType (single/3 phase)</param>
        /// <param name="voltage">Voltage</param>
        /// <param name="powerRating">Power Rating</param>
        /// <param name="unit">Unit(kW/hp)</param>
        /// <param name="productCode">Product Code</param>
        /// <returns>Unique Product Code</returns>
        public string GetReferenceandCurrent( string coordinationType, 
                                                                string powerType,
                                                                string voltage,
                                                                string powerRating, 
                                                                string unit, 
                                                                out string productCode)
        {
            // productCode stays empty whenever the chosen strategy finds no match.
            productCode = string.Empty;
            CoordinationManger coordinationManager = null;

            // Matching is exact. "Coordination Type 1" and "Coordination Type 2" select the type-1
            // and type-2 strategies and "Yes" selects the hp strategy. "No" or any other text
            // falls back to the base manager, which returns empty strings.
            switch (coordinationType)
            {
                case "Coordination Type 1":
                    coordinationManager = new CoordinationMangerT1();
                    break;
                case "Coordination Type 2":
                    coordinationManager = new CoordinationMangerT2();
                    break;
                case "Yes":
                    coordinationManager = new CoordinationMangerHp();
                    break;
                case "No":
                    coordinationManager = new CoordinationManger();
                    break;
                default:
                    coordinationManager = new CoordinationManger();
                    break;
            }

            if (coordinationManager == null) return null;

            // The returned string is the table's current value and productCode is its product
            // code. DeratingMultiplier is passed through and only has an effect when it is above
            // 1.
            return coordinationManager.GetCurrentReference(powerType, powerRating, DeratingMultiplier, voltage, unit, out productCode);
        }

        /// <summary>
        /// Get DVM DTM Current Reference 
        /// </summary>
        /// <param name="current">current in A</param>
        /// <returns>DVM DTM current reference</returns>
        public string GetReference(string current)
        {
            string reference = string.Empty;
            double value = 0;

            // Parsing uses the current culture; text that does not parse returns the empty string.
            if (double.TryParse(current, out value))
            {
                // A NaN result from parsing fits no band, so it returns the empty string early.
                if (double.IsNaN(value)) return reference;

                // The input is divided by 100 before banding, then multiplied by
                // DeratingMultiplier when that exceeds 1. For example, "2500" gives 25 and
                // TPRSx025, while with a multiplier of 1.2 it gives 30 and TPRSx038.
                value = value / 100;

                if (DeratingMultiplier > 1)
                {
                    value *= DeratingMultiplier;
                }

                // Bands include their upper bound, so 9, 25, 38 and 65 fall in the lower band.
                // Zero and negative values land in the first band and anything above 65 in the
                // last, so every parsed number other than NaN gets a reference.
                if (value <= 9)
                {
                    reference = "TPRSx009";
                }
                else if (value > 9 && value <= 25)
                {
                    reference = "TPRSx025";
                }
                else if (value > 25 && value <= 38)
                {
                    reference = "TPRSx038";
                }
                else if (value > 38 && value <= 65)
                {
                    reference = "TPRSx065";
                }
                else if (value > 65)
                {
                    reference = "TPRSx080";
                }
            }
            return reference;
        }

        /// <summary>
        /// get the default power rating for the given values
        /// </summary>
        /// <param name="powerSupplyType">power supply type- Single/3 phase</param>
        /// <param name="voltageRating">voltage rating - 120/ 240/ 220/ 480</param>
        /// <param name="unit">the unit - kW/hp</param>
        /// <returns>power rating according to the reference sheet</returns>
        public int GeDefaultPowerRatingValue(string powerSupplyType, string voltageRating, string unit)
        {
            int powerRating = 0;
            // Any missing argument returns 0, which is also the result for every combination the
            // branches below do not list.
            if (string.IsNullOrEmpty(powerSupplyType) || string.IsNullOrEmpty(voltageRating) || string.IsNullOrEmpty(unit))
            {
                return powerRating;
            }
            // Only the exact text "kW" takes the kW branch; any other unit, such as "hp", takes
            // the second branch.
            if (unit == "kW")
            {
                // Single phase in kW has a default only at "230" (3); every other single-phase
                // voltage stays 0.
                if (powerSupplyType.Equals("Single Phase"))
                {
                    if (voltageRating == "230")
                    {
                        powerRating = 3;
                    }
                }
                else
                {
                    // Any supply type other than "Single Phase" is handled as three phase here.
                    switch (voltageRating)
                    {
                        case"230":
                        case "380-415":
                        case "440":
                            powerRating = 1;
                            break;
                        case "500":
                        case "690":
                            powerRating = 6;
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                if (powerSupplyType.Equals("Single Phase"))
                {
                    switch (voltageRating)
                    {
                        case "120":
                            powerRating = 1;
                            break;
                        case "240":
                            powerRating = 2;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Three-phase ratings in the non-kW branch default to 5 whatever the voltage
                    // text is.
                    powerRating = 5;
                }
            }
            return powerRating;
        }
    }

    /// <summary>
    /// CoordinationManger base class
    /// </summary>
    internal class CoordinationManger
    {
        /// <summary>
        /// CoordinationManger constructor
        /// </summary>
        public CoordinationManger()
        { }
        /// <summary>
        /// Returns the unique product code
        /// </summary>
        /// <param name="powerType">Power Type last character in product code derived from powerType(Single/3 Phase)</param>
        /// <param name="powerRating">PowerRating kW or hp</param>
        /// <param name="deRatingMultiplier">Derating Multiplier</param>
        /// <param name="voltage">Voltage in volts</param>
        /// <param name="unit">Unit kW/hp</param>
        /// <param name="productCode">product code</param>
        /// <returns>Unique Product Code</returns>
        public virtual string GetCurrentReference(string powerType,
                                            string powerRating,
                                            double deRatingMultiplier,
                                            string voltage,
                                            string unit,
                                            out string productCode)
        {
            // Reached for "No" and for unrecognised coordination types, so both outputs are always
            // empty.
            productCode = string.Empty;
            return string.Empty;
        }

    }
    /// <summary>
    /// Coordination type 1
    /// </summary>
    internal class CoordinationMangerT1 : CoordinationManger
    {
        /// <summary>
        /// GetCurrentReference
        /// </summary>
        /// <param name="powerType">powerType</param>
        /// <param name="powerRating">powerRating</param>
        /// <param name="deRatingMultiplier">deRatingMultiplier</param>
        /// <param name="voltage">voltage</param>
        /// <param name="unit">Unit</param>
        /// <param name="productCode">productCode</param>
        /// <returns>reference</returns>
        public override string GetCurrentReference(string powerType,
                                             string powerRating,
                                             double deRatingMultiplier,
                                             string voltage,
                                             string unit,
                                             out string productCode)
        {
            string reference = string.Empty;
            productCode = string.Empty;
            // powerType must not be null, since Equals is called on it. Single phase only has a
            // "230" table, so other single-phase voltages return empty strings.
            if (powerType.Equals("Single Phase"))
            {
                if (voltage == "230")
                {
                    var manger = new ReferenceManger230VPhase1();
                    // The table's current fills reference, which becomes the return value, and the
                    // table's product code fills productCode; the order of the out arguments
                    // carries this mapping.
                    manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                }
            }
            else
            {
                // Three-phase voltages outside the five listed cases match nothing and return
                // empty strings.
                switch (voltage)
                {
                    case "230":
                        {
                            var manger = new ReferenceManger230VPhase3();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                    case "380-415":
                        {
                            var manger = new ReferenceMangerKw380VPhase3();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                    case "440":
                        {
                            var manger = new ReferenceMangerKw440VPhase3();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                    case "500":
                        {
                            var manger = new ReferenceMangerKw500VPhase3();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                    case "690":
                        {
                            var manger = new ReferenceMangerKw690VPhase3();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                }
            }
            return reference;
        }
    }

    /// <summary>
    /// Class CoordinationMangerT2
    /// </summary>
    internal class CoordinationMangerT2 : CoordinationManger
    {
        /// <summary>
        /// GetCurrentReference for coordination type 2
        /// </summary>
        /// <param name="powerType">powerType</param>
        /// <param name="powerRating">powerRating</param>
        /// <param name="deRatingMultiplier">deRatingMultiplier</param>
        /// <param name="voltage">voltage</param>
        /// <param name="unit">Unit</param>
        /// <param name="productCode">productCode</param>
        /// <returns>current</returns>
        public override string GetCurrentReference(string powerType,
                                                    string powerRating,
                                                    double deRatingMultiplier,
                                                    string voltage,
                                                    string unit,
                                                    out string productCode)
        {
            string reference = string.Empty;
            productCode = string.Empty;
            if (powerType.Equals("Single Phase"))
            {
                if (voltage == "230")
                {
                    // Single phase shares the type-1 230 V table, so both coordination types give
                    // the same single-phase result.
                    var manger = new ReferenceManger230VPhase1();
                    manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                }
            }
            else
            {
                // Three-phase voltages use the T2 variants of the tables; unlisted voltages return
                // empty strings.
                switch (voltage)
                {
                    case "230":
                        {
                            var manger = new ReferenceManger230VPhase3T2();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                    case "380-415":
                        {
                            var manger = new ReferenceMangerKw380VPhase3T2();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                    case "440":
                        {
                            var manger = new ReferenceMangerKw440VPhase3T2();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                    case "500":
                        {
                            var manger = new ReferenceMangerKw500VPhase3T2();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                    case "690":
                        {
                            var manger = new ReferenceMangerKw690VPhase3T2();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                }
            }
            return reference;
        }
    }
    /// <summary>
    /// CoordinationMangerHp
    /// </summary>
    internal class CoordinationMangerHp : CoordinationManger
    {
        /// <summary>
        /// overloded method
        /// </summary>
        /// <param name="powerType">powerType</param>
        /// <param name="powerRating">powerRating</param>
        /// <param name="deRatingMultiplier">deRatingMultiplier</param>
        /// <param name="voltage">voltage</param>
        /// <param name="unit">Unit</param>
        /// <param name="productCode">productCode</param>
        /// <returns></returns>
        public override string GetCurrentReference(string powerType,
                                                    string powerRating,
                                                    double deRatingMultiplier,
                                                    string voltage,
                                                    string unit,
                                                    out string productCode)
        {
            string reference = string.Empty;
            productCode = string.Empty;
            // The hp strategy uses its own voltage set: "120" and "240" for single phase, and
            // "208", "240", "480" and "600" for three phase. Any other value leaves both results
            // empty.
            if (powerType.Equals("Single Phase"))
            {
                switch (voltage)
                {
                    case "120":
                        {
                            var manger = new ReferenceMangerHp120VPhase1();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                    case "240":
                        {
                            var manger = new ReferenceMangerHp240VPhase1();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                }
            }
            else
            {
                switch (voltage)
                {
                    case "208":
                        {
                            var manger = new ReferenceMangerHp208VPhase3();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                    // "240" also appears under single phase but selects a different table there.
                    case "240":
                        {
                            var manger = new ReferenceMangerHp240VPhase3();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                    case "480":
                        {
                            var manger = new ReferenceMangerHp480VPhase3();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                    case "600":
                        {
                            var manger = new ReferenceMangerHp600VPhase3();
                            manger.GetCurrentReference(powerRating, deRatingMultiplier, out reference, out productCode);
                            break;
                        }
                }
            }
            return reference;
        }
    }
    /// <summary>
    /// Current Reference manager.
    /// </summary>
    internal abstract class ReferenceManager
    {
        /// <summary>
        /// Maps a power-rating key to a current string; GetCurrentReference looks the power up here
        /// first.
        /// </summary>
        internal readonly IDictionary<string, string> powerCollection = new Dictionary<string, string>();
        /// <summary>
        /// Maps a current string to a product code. When derating applies, every key is parsed as
        /// an invariant-culture number, so each key must be numeric text in that format.
        /// </summary>
        internal readonly IDictionary<string, string> currentCollection = new Dictionary<string, string>();
        /// <summary>
        /// GetCurrentReference
        /// </summary>
        /// <param name="power">power as per key</param>
        /// <param name="deRatingMultiplier">deRating Multiplier</param>
        /// <param name="current">current reference</param>
        /// <param name="reference">Unique product code</param>
        internal void GetCurrentReference(string power, double deRatingMultiplier, out string current, out string reference)
        {
            // Both outputs start empty, so every path that finds nothing returns empty strings.
            current = reference = string.Empty;

            // A null power throws from ContainsKey; an unknown power leaves both outputs empty.
            if (powerCollection.ContainsKey(power))
            {
                current = powerCollection[power];
                // An empty current for a listed power ends the lookup with an empty reference.
                if (!string.IsNullOrEmpty(current))
                {
                    double currentValue = 0;
                    // Multipliers of 1 or less skip derating and need the current text to match a
                    // currentCollection key exactly.
                    if (deRatingMultiplier > 1)
                    {
                        if (double.TryParse(current, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out currentValue))
                        {
                            // current is returned normalized but not derated; e.g. "1,200" parses
                            // with AllowThousands to 1200 and is returned as "1200". If parsing
                            // fails, current keeps the text read from the table and reference
                            // stays empty.
                            current = currentValue.ToString(CultureInfo.InvariantCulture);
                            currentValue = currentValue * deRatingMultiplier;
                            // Picks the first key, in the dictionary's enumeration order, whose
                            // value is strictly above the derated current, so an exact match is
                            // skipped. For example, current 9.5 with multiplier 1.2 gives 11.4,
                            // and keys 9.5, 12 and 16 enumerated in that order select 12. When no
                            // key is larger, reference stays empty.
                            var value = currentCollection.Keys.ToList().FirstOrDefault(
                                cValue => double.Parse(cValue, CultureInfo.InvariantCulture) > currentValue);
                            if (value != null)
                            {
                                reference = currentCollection[value];
                            }
                        }
                    }
                    else
                    {
                        // Without derating, the current found for the power must itself be a key,
                        // so both tables have to use identical text for the same current.
                        if (current != null && currentCollection.ContainsKey(current))
                        {
                            reference = currentCollection[current];
                        }
                    }
                }
            }
        }
    }
}
