/*
 * Converts string values tagged with a unit between the internal and the user-facing form; only
 * temperatures change, between Kelvin internally and Celsius for the user. Both public methods
 * parse the string as decimal with -1 as the fallback. They pass it through Temperature, which
 * picks a Convert2* helper by target unit. The result is written back into the ref string only if
 * it passes a range check. Helpers return -1 for an unsupported unit pair.
 */
using System;

namespace Binder.Converter.Units
{
    /// <summary>
    /// Converts values between the internal unit and the unit shown to the user.
    /// </summary>
    public static class BConverterUnits
    {
        /// <summary>
        /// The numbers are matched by the switches in both public methods. Only Temperature is
        /// converted; TimeRelative, Pressure, Light, Voltage, Current and Power fall to the default
        /// branch and are logged.
        /// </summary>
        public enum enUnitCANID
        {
            None = 0,
            Temperature = 1,
            Percent = 2,
            TimeRelative = 3,
            Pressure = 4,
            Light = 5,
            Voltage = 6,
            Current = 7,
            Power = 8,
            VolumePercent = 9,
            TemperatureDelta = 10,
            ProzentDelta = 11,
            TemperatureCelsuisFix =12
            , HumidityRelative = 13
        }
        /// <summary>
        /// The helpers read these values through Convert.ToInt32, so their numbering must stay in
        /// step with the case labels.
        /// </summary>
        public enum enTemperature { Kelvin=0, Celsius=1, Fahrenheit=2 };
        /// <summary>
        /// Offset between Kelvin and Celsius.
        /// </summary>
        private static readonly decimal KelvinOffset = 273.15M;
        #region ProcessUnit
        /// <summary>
        /// Returns true only when the unit has no case, after logging it. Every handled unit
        /// returns false, whether or not the string was changed.
        /// </summary>
        public static bool UnitCheckAndChangeInternal2UserView(ref string strValue, System.Enum enUnit, int i32FloatPrecision)
        {
            // Any enum whose value fits an int is accepted here. Values are compared by number
            // only, so another enum type with the same numbers takes the same branch.
            int i = Convert.ToInt32(enUnit);
            switch (i)
            {
                case (int)enUnitCANID.Temperature:
                    decimal dcValue =
                        Temperature(enTemperature.Kelvin, enTemperature.Celsius, Converter.BConverter.ConvertString<decimal>(strValue, -1M));
                    // The threshold is -1 - 273.15 = -274.15. A failed parse yields -1 K, which
                    // becomes -274.15 °C and fails the strict check, so the string stays as given.
                    // Example: "300" becomes 26.85 and is formatted with i32FloatPrecision.
                    if (dcValue > -1M - KelvinOffset) { strValue = Converter.BConverter.Convert2String<decimal>(dcValue, strValue, i32FloatPrecision); }
                    return false;
                // The default label may stand before the other cases; C# does not evaluate switch
                // sections in order.
                default: { new LogFile.BLogFile().LogEvents("Missing Unit Calculator in UnitCheckAndChange2UserView(...)"); return true; }
                case (int)enUnitCANID.None:
                case (int)enUnitCANID.Percent:
                case (int)enUnitCANID.VolumePercent:
                case (int)enUnitCANID.TemperatureDelta:
                case (int)enUnitCANID.ProzentDelta:
                case (int)enUnitCANID.TemperatureCelsuisFix:
                case (int)enUnitCANID.HumidityRelative:
                    return false;
            }
        }
        public static bool UnitCheckAndChangeUser2Internal(ref string strValue, System.Enum enUnit, int i32FloatPrecision)
        {
            int i = Convert.ToInt32(enUnit);
            switch (i)
            {
                case (int)BConverterUnits.enUnitCANID.Temperature:
                    decimal dcValue =
                        Temperature(enTemperature.Celsius, enTemperature.Kelvin, Converter.BConverter.ConvertString<decimal>(strValue, -1M));
                    // Example: "20" °C becomes 293.15 K, which passes the check and is written
                    // back.
                    if (dcValue > -1M) { strValue = Converter.BConverter.Convert2String<decimal>(dcValue, strValue, i32FloatPrecision); }
                    return false;
                default: { new LogFile.BLogFile().LogEvents("Missing Unit Calculator in UnitCheckAndChangeUser2Internal(...)"); return true; }
                case (int)BConverterUnits.enUnitCANID.None:
                case (int)BConverterUnits.enUnitCANID.Percent:
                case (int)BConverterUnits.enUnitCANID.VolumePercent:
                case (int)BConverterUnits.enUnitCANID.TemperatureDelta:
                case (int)BConverterUnits.enUnitCANID.ProzentDelta:
                case (int)BConverterUnits.enUnitCANID.TemperatureCelsuisFix:
                case (int)BConverterUnits.enUnitCANID.HumidityRelative:
                    return false;
            }
        }
        #region Units
        #region Temperature

        private static decimal Temperature(Enum enUnitSource, Enum enUnitTarget, decimal dcValue)
        {
            // object.Equals compares the boxed enums, so it matches only for the same enum type
            // and value. Identical units return the input unchanged.
            if(object.Equals(enUnitSource, enUnitTarget)) { return dcValue; }
            switch (Convert.ToInt32(enUnitTarget))
            {
                case (int)enTemperature.Kelvin: { return Convert2Kelvin(enUnitSource, dcValue); }
                case (int)enTemperature.Celsius: { return Convert2Celsius(enUnitSource, dcValue); }
                case (int)enTemperature.Fahrenheit: { return Convert2Fahrenheit(enUnitSource, dcValue); }
                default: return -1M;
            }
        }
        private static decimal Convert2Kelvin(Enum enUnitSource, decimal dcValue)
        {
            switch (Convert.ToInt32(enUnitSource))
            {
                case (int)enTemperature.Celsius: { return dcValue + KelvinOffset; }
                // The M suffix makes 5/9 a decimal division; as integers it would be 0. Example:
                // 32 °F gives (32 + 459.67) × 5/9 = 273.15 K.
                case (int)enTemperature.Fahrenheit: { return (dcValue + 459.67M) * (5 / 9M); }
                default: return -1M;
            }
        }
        private static decimal Convert2Celsius(Enum enUnitSource, decimal dcValue)
        {
            switch (Convert.ToInt32(enUnitSource))
            {
                case (int)enTemperature.Kelvin: { return dcValue - KelvinOffset; }
                // Example: 212 °F gives (212 - 32) × 5/9 = 100 °C.
                case (int)enTemperature.Fahrenheit: { return (dcValue - 32) * (5 / 9M); }
                default: return -1M;
            }
        }
        private static decimal Convert2Fahrenheit(Enum enUnitSource, decimal dcValue)
        {
            switch (Convert.ToInt32(enUnitSource))
            {
                // Example: 273.15 K × 1.8 = 491.67, and 491.67 - 459.67 = 32 °F.
                case (int)enTemperature.Kelvin: { return dcValue * 1.8M - 459.67M; }
                case (int)enTemperature.Celsius: { return dcValue * 1.8M + 32M; }
                default: return -1M;
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
