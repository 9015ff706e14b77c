using System;

namespace Bentley.ECObjects.Units
{
    [System.CodeDom.Compiler.GeneratedCode ("blah", "42.42")]
    public class StandardUnits
        {
        public static Unit METRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_SQUARED"); }
            }
        public static Unit ACRE
            {
            get { return UnitsLibrary.Current.GetUnit ("ACRE"); }
            }
        public static Unit METRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_CUBED"); }
            }
        public static Unit ACRE_FOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("ACRE_FOOT"); }
            }
        public static Unit METRE_CUBED_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_CUBED_PER_SECOND"); }
            }
        public static Unit ACRE_FOOT_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("ACRE_FOOT_PER_DAY"); }
            }
        public static Unit ACRE_FOOT_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("ACRE_FOOT_PER_HOUR"); }
            }
        public static Unit ACRE_FOOT_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("ACRE_FOOT_PER_MINUTE"); }
            }
        public static Unit ACRE_INCH
            {
            get { return UnitsLibrary.Current.GetUnit ("ACRE_INCH"); }
            }
        public static Unit ACRE_INCH_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("ACRE_INCH_PER_HOUR"); }
            }
        public static Unit ACRE_INCH_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("ACRE_INCH_PER_MINUTE"); }
            }
        public static Unit AMPERE
            {
            get { return UnitsLibrary.Current.GetUnit ("AMPERE"); }
            }
        public static Unit RADIAN
            {
            get { return UnitsLibrary.Current.GetUnit ("RADIAN"); }
            }
        public static Unit ANGLE_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("ANGLE_MINUTE"); }
            }
        public static Unit ANGLE_QUADRANT
            {
            get { return UnitsLibrary.Current.GetUnit ("ANGLE_QUADRANT"); }
            }
        public static Unit ANGLE_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("ANGLE_SECOND"); }
            }
        public static Unit KILOPASCAL
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOPASCAL"); }
            }
        public static Unit ATMOSPHERE
            {
            get { return UnitsLibrary.Current.GetUnit ("ATMOSPHERE"); }
            }
        public static Unit BAR
            {
            get { return UnitsLibrary.Current.GetUnit ("BAR"); }
            }
        public static Unit BAR_GAUGE
            {
            get { return UnitsLibrary.Current.GetUnit ("BAR_GAUGE"); }
            }
        public static Unit PASCAL_PER_METRE
            {
            get { return UnitsLibrary.Current.GetUnit ("PASCAL_PER_METRE"); }
            }
        public static Unit BAR_PER_KILOMETRE
            {
            get { return UnitsLibrary.Current.GetUnit ("BAR_PER_KILOMETRE"); }
            }
        public static Unit BARYE
            {
            get { return UnitsLibrary.Current.GetUnit ("BARYE"); }
            }
        public static Unit JOULE
            {
            get { return UnitsLibrary.Current.GetUnit ("JOULE"); }
            }
        public static Unit BTU
            {
            get { return UnitsLibrary.Current.GetUnit ("BTU"); }
            }
        public static Unit WATT_PER_METRE_PER_DEGREE_KELVIN
            {
            get { return UnitsLibrary.Current.GetUnit ("WATT_PER_METRE_PER_DEGREE_KELVIN"); }
            }
        public static Unit BTU_INCH_PER_FOOT_SQUARED_PER_HOUR_PER_DEGREE_FAHRENHEIT
            {
            get { return UnitsLibrary.Current.GetUnit ("BTU_INCH_PER_FOOT_SQUARED_PER_HOUR_PER_DEGREE_FAHRENHEIT"); }
            }
        public static Unit WATT_PER_METRE_SQUARED_PER_DELTA_DEGREE_KELVIN
            {
            get { return UnitsLibrary.Current.GetUnit ("WATT_PER_METRE_SQUARED_PER_DELTA_DEGREE_KELVIN"); }
            }
        public static Unit BTU_PER_FOOT_SQUARED_PER_HOUR_PER_DELTA_DEGREE_FAHRENHEIT
            {
            get { return UnitsLibrary.Current.GetUnit ("BTU_PER_FOOT_SQUARED_PER_HOUR_PER_DELTA_DEGREE_FAHRENHEIT"); }
            }
        public static Unit KILOWATT
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOWATT"); }
            }
        public static Unit BTU_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("BTU_PER_HOUR"); }
            }
        public static Unit WATT_PER_METRE
            {
            get { return UnitsLibrary.Current.GetUnit ("WATT_PER_METRE"); }
            }
        public static Unit BTU_PER_HOUR_PER_FOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("BTU_PER_HOUR_PER_FOOT"); }
            }
        public static Unit WATT_PER_METRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("WATT_PER_METRE_CUBED"); }
            }
        public static Unit BTU_PER_HOUR_PER_FOOT_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("BTU_PER_HOUR_PER_FOOT_CUBED"); }
            }
        public static Unit WATT_PER_METRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("WATT_PER_METRE_SQUARED"); }
            }
        public static Unit BTU_PER_HOUR_PER_FOOT_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("BTU_PER_HOUR_PER_FOOT_SQUARED"); }
            }
        public static Unit GIGAJOULE_PER_MONTH
            {
            get { return UnitsLibrary.Current.GetUnit ("GIGAJOULE_PER_MONTH"); }
            }
        public static Unit BTU_PER_MONTH
            {
            get { return UnitsLibrary.Current.GetUnit ("BTU_PER_MONTH"); }
            }
        public static Unit MEGAJOULE_PER_KILOGRAM
            {
            get { return UnitsLibrary.Current.GetUnit ("MEGAJOULE_PER_KILOGRAM"); }
            }
        public static Unit BTU_PER_POUND_MASS
            {
            get { return UnitsLibrary.Current.GetUnit ("BTU_PER_POUND_MASS"); }
            }
        public static Unit JOULE_PER_KILOGRAM_DELTA_DEGREE_KELVIN
            {
            get { return UnitsLibrary.Current.GetUnit ("JOULE_PER_KILOGRAM_DELTA_DEGREE_KELVIN"); }
            }
        public static Unit BTU_PER_POUND_MASS_PER_DELTA_DEGREE_RANKINE
            {
            get { return UnitsLibrary.Current.GetUnit ("BTU_PER_POUND_MASS_PER_DELTA_DEGREE_RANKINE"); }
            }
        public static Unit KILOJOULE_PER_KILOMOLE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOJOULE_PER_KILOMOLE"); }
            }
        public static Unit BTU_PER_POUND_MOLE
            {
            get { return UnitsLibrary.Current.GetUnit ("BTU_PER_POUND_MOLE"); }
            }
        public static Unit JOULE_PER_KILOMOLE_PER_DELTA_DEGREE_KELVIN
            {
            get { return UnitsLibrary.Current.GetUnit ("JOULE_PER_KILOMOLE_PER_DELTA_DEGREE_KELVIN"); }
            }
        public static Unit BTU_PER_POUND_MOLE_PER_DELTA_DEGREE_RANKINE
            {
            get { return UnitsLibrary.Current.GetUnit ("BTU_PER_POUND_MOLE_PER_DELTA_DEGREE_RANKINE"); }
            }
        public static Unit PERSON
            {
            get { return UnitsLibrary.Current.GetUnit ("PERSON"); }
            }
        public static Unit CAPITA
            {
            get { return UnitsLibrary.Current.GetUnit ("CAPITA"); }
            }
        public static Unit METRE
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE"); }
            }
        public static Unit CENTIMETRE
            {
            get { return UnitsLibrary.Current.GetUnit ("CENTIMETRE"); }
            }
        public static Unit CENTIMETRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("CENTIMETRE_CUBED"); }
            }
        public static Unit METRE_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_PER_SECOND"); }
            }
        public static Unit CENTIMETRE_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("CENTIMETRE_PER_DAY"); }
            }
        public static Unit CENTIMETRE_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("CENTIMETRE_PER_HOUR"); }
            }
        public static Unit VERTICAL_PER_HORIZONTAL
            {
            get { return UnitsLibrary.Current.GetUnit ("VERTICAL_PER_HORIZONTAL"); }
            }
        public static Unit CENTIMETRE_PER_METRE
            {
            get { return UnitsLibrary.Current.GetUnit ("CENTIMETRE_PER_METRE"); }
            }
        public static Unit CENTIMETRE_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("CENTIMETRE_PER_MINUTE"); }
            }
        public static Unit CENTIMETRE_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("CENTIMETRE_PER_SECOND"); }
            }
        public static Unit CENTIMETRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("CENTIMETRE_SQUARED"); }
            }
        public static Unit METRE_TO_THE_FOURTH
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_TO_THE_FOURTH"); }
            }
        public static Unit CENTIMETRE_TO_THE_FOURTH
            {
            get { return UnitsLibrary.Current.GetUnit ("CENTIMETRE_TO_THE_FOURTH"); }
            }
        public static Unit METRE_TO_THE_SIXTH
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_TO_THE_SIXTH"); }
            }
        public static Unit CENTIMETRE_TO_THE_SIXTH
            {
            get { return UnitsLibrary.Current.GetUnit ("CENTIMETRE_TO_THE_SIXTH"); }
            }
        public static Unit PASCAL_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("PASCAL_SECOND"); }
            }
        public static Unit CENTIPOISE
            {
            get { return UnitsLibrary.Current.GetUnit ("CENTIPOISE"); }
            }
        public static Unit METRE_SQUARED_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_SQUARED_PER_SECOND"); }
            }
        public static Unit CENTISTOKE
            {
            get { return UnitsLibrary.Current.GetUnit ("CENTISTOKE"); }
            }
        public static Unit CUSTOMER
            {
            get { return UnitsLibrary.Current.GetUnit ("CUSTOMER"); }
            }
        public static Unit RADIAN_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("RADIAN_PER_SECOND"); }
            }
        public static Unit CYCLE_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("CYCLE_PER_HOUR"); }
            }
        public static Unit CYCLE_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("CYCLE_PER_MINUTE"); }
            }
        public static Unit CYCLE_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("CYCLE_PER_SECOND"); }
            }
        public static Unit HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("HOUR"); }
            }
        public static Unit DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("DAY"); }
            }
        public static Unit DECIMETRE
            {
            get { return UnitsLibrary.Current.GetUnit ("DECIMETRE"); }
            }
        public static Unit DEGREE
            {
            get { return UnitsLibrary.Current.GetUnit ("DEGREE"); }
            }
        public static Unit DEGREE_CELSIUS
            {
            get { return UnitsLibrary.Current.GetUnit ("DEGREE_CELSIUS"); }
            }
        public static Unit DEGREE_FAHRENHEIT
            {
            get { return UnitsLibrary.Current.GetUnit ("DEGREE_FAHRENHEIT"); }
            }
        public static Unit DEGREE_KELVIN
            {
            get { return UnitsLibrary.Current.GetUnit ("DEGREE_KELVIN"); }
            }
        public static Unit DEGREE_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("DEGREE_PER_HOUR"); }
            }
        public static Unit DEGREE_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("DEGREE_PER_MINUTE"); }
            }
        public static Unit DEGREE_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("DEGREE_PER_SECOND"); }
            }
        public static Unit DEGREE_RANKINE
            {
            get { return UnitsLibrary.Current.GetUnit ("DEGREE_RANKINE"); }
            }
        public static Unit DELTA_DEGREE_CELSIUS
            {
            get { return UnitsLibrary.Current.GetUnit ("DELTA_DEGREE_CELSIUS"); }
            }
        public static Unit DELTA_DEGREE_FAHRENHEIT
            {
            get { return UnitsLibrary.Current.GetUnit ("DELTA_DEGREE_FAHRENHEIT"); }
            }
        public static Unit DELTA_DEGREE_KELVIN
            {
            get { return UnitsLibrary.Current.GetUnit ("DELTA_DEGREE_KELVIN"); }
            }
        public static Unit DELTA_DEGREE_KELVIN_PER_METRE
            {
            get { return UnitsLibrary.Current.GetUnit ("DELTA_DEGREE_KELVIN_PER_METRE"); }
            }
        public static Unit DELTA_DEGREE_RANKINE
            {
            get { return UnitsLibrary.Current.GetUnit ("DELTA_DEGREE_RANKINE"); }
            }
        public static Unit DOLLAR
            {
            get { return UnitsLibrary.Current.GetUnit ("DOLLAR"); }
            }
        public static Unit POUND_FORCE
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_FORCE"); }
            }
        public static Unit DYNE
            {
            get { return UnitsLibrary.Current.GetUnit ("DYNE"); }
            }
        public static Unit EACH
            {
            get { return UnitsLibrary.Current.GetUnit ("EACH"); }
            }
        public static Unit EMPLOYEE
            {
            get { return UnitsLibrary.Current.GetUnit ("EMPLOYEE"); }
            }
        public static Unit FOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT"); }
            }
        public static Unit FOOT_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_CUBED"); }
            }
        public static Unit LITRE_PER_METRE_SQUARED_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("LITRE_PER_METRE_SQUARED_PER_DAY"); }
            }
        public static Unit FOOT_CUBED_PER_ACRE_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_CUBED_PER_ACRE_PER_SECOND"); }
            }
        public static Unit FOOT_CUBED_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_CUBED_PER_DAY"); }
            }
        public static Unit FOOT_CUBED_PER_FOOT_SQUARED_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_CUBED_PER_FOOT_SQUARED_PER_MINUTE"); }
            }
        public static Unit FOOT_CUBED_PER_FOOT_SQUARED_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_CUBED_PER_FOOT_SQUARED_PER_SECOND"); }
            }
        public static Unit FOOT_CUBED_PER_MILE_SQUARED_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_CUBED_PER_MILE_SQUARED_PER_SECOND"); }
            }
        public static Unit FOOT_CUBED_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_CUBED_PER_MINUTE"); }
            }
        public static Unit METRE_CUBED_PER_KILOGRAM
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_CUBED_PER_KILOGRAM"); }
            }
        public static Unit FOOT_CUBED_PER_POUND_MASS
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_CUBED_PER_POUND_MASS"); }
            }
        public static Unit METRE_CUBED_PER_MOLE
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_CUBED_PER_MOLE"); }
            }
        public static Unit FOOT_CUBED_PER_POUND_MOLE
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_CUBED_PER_POUND_MOLE"); }
            }
        public static Unit FOOT_CUBED_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_CUBED_PER_SECOND"); }
            }
        public static Unit METRE_CUBED_PER_SECOND_PER_SQUARE_ROOT_METRE_H20
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_CUBED_PER_SECOND_PER_SQUARE_ROOT_METRE_H20"); }
            }
        public static Unit FOOT_CUBED_PER_SECOND_PER_SQUARE_ROOT_FOOT_H20
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_CUBED_PER_SECOND_PER_SQUARE_ROOT_FOOT_H20"); }
            }
        public static Unit INCH_MILE
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_MILE"); }
            }
        public static Unit FOOT_FOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_FOOT"); }
            }
        public static Unit FOOT_HORIZONTAL_PER_FOOT_VERTICAL
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_HORIZONTAL_PER_FOOT_VERTICAL"); }
            }

        public static Unit FOOT_MILE
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_MILE"); }
            }
        public static Unit FOOT_OF_H2O_CONVENTIONAL
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_OF_H2O_CONVENTIONAL"); }
            }
        public static Unit FOOT_PER_1000_FOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_PER_1000_FOOT"); }
            }
        public static Unit FOOT_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_PER_DAY"); }
            }
        public static Unit FOOT_PER_FOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_PER_FOOT"); }
            }
        public static Unit FOOT_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_PER_HOUR"); }
            }
        public static Unit FOOT_PER_INCH
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_PER_INCH"); }
            }
        public static Unit FOOT_PER_MILE
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_PER_MILE"); }
            }
        public static Unit FOOT_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_PER_MINUTE"); }
            }
        public static Unit METRE_PER_RADIAN
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_PER_RADIAN"); }
            }
        public static Unit FOOT_PER_REVOLUTION
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_PER_REVOLUTION"); }
            }
        public static Unit FOOT_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_PER_SECOND"); }
            }
        public static Unit FOOT_POUNDAL
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_POUNDAL"); }
            }
        public static Unit FOOT_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_SQUARED"); }
            }
        public static Unit METRE_SQUARED_DELTA_DEGREE_KELVIN_PER_WATT
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_SQUARED_DELTA_DEGREE_KELVIN_PER_WATT"); }
            }
        public static Unit FOOT_SQUARED_HOUR_DELTA_DEGREE_FAHRENHEIT_PER_BTU
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_SQUARED_HOUR_DELTA_DEGREE_FAHRENHEIT_PER_BTU"); }
            }
        public static Unit FOOT_SQUARED_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_SQUARED_PER_SECOND"); }
            }
        public static Unit FOOT_TO_THE_FOURTH
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_TO_THE_FOURTH"); }
            }
        public static Unit FOOT_TO_THE_SIXTH
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_TO_THE_SIXTH"); }
            }
        public static Unit FOOT_VERTICAL_PER_FOOT_HORIZONTAL
            {
            get { return UnitsLibrary.Current.GetUnit ("FOOT_VERTICAL_PER_FOOT_HORIZONTAL"); }
            }
        public static Unit GALLON
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON"); }
            }
        public static Unit GALLON_IMPERIAL
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON_IMPERIAL"); }
            }
        public static Unit GALLON_IMPERIAL_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON_IMPERIAL_PER_DAY"); }
            }
        public static Unit GALLON_IMPERIAL_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON_IMPERIAL_PER_MINUTE"); }
            }
        public static Unit GALLON_IMPERIAL_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON_IMPERIAL_PER_SECOND"); }
            }
        public static Unit GALLON_PER_ACRE_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON_PER_ACRE_PER_DAY"); }
            }
        public static Unit GALLON_PER_ACRE_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON_PER_ACRE_PER_MINUTE"); }
            }
        public static Unit GALLON_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON_PER_DAY"); }
            }
        public static Unit LITRE_PER_SECOND_PER_PERSON
            {
            get { return UnitsLibrary.Current.GetUnit ("LITRE_PER_SECOND_PER_PERSON"); }
            }
        public static Unit GALLON_PER_DAY_PER_PERSON
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON_PER_DAY_PER_PERSON"); }
            }
        public static Unit GALLON_PER_FOOT_SQUARED_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON_PER_FOOT_SQUARED_PER_DAY"); }
            }
        public static Unit GALLON_PER_FOOT_SQUARED_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON_PER_FOOT_SQUARED_PER_MINUTE"); }
            }
        public static Unit GALLON_PER_MILE_SQUARED_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON_PER_MILE_SQUARED_PER_DAY"); }
            }
        public static Unit GALLON_PER_MILE_SQUARED_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON_PER_MILE_SQUARED_PER_MINUTE"); }
            }
        public static Unit GALLON_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON_PER_MINUTE"); }
            }
        public static Unit GALLON_PER_MINUTE_PER_SQUARE_ROOT_PSI
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON_PER_MINUTE_PER_SQUARE_ROOT_PSI"); }
            }
        public static Unit GALLON_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("GALLON_PER_SECOND"); }
            }
        public static Unit GIGAJOULE
            {
            get { return UnitsLibrary.Current.GetUnit ("GIGAJOULE"); }
            }
        public static Unit GIGANEWTON_SECOND_PER_KILOGRAM
            {
            get { return UnitsLibrary.Current.GetUnit ("GIGANEWTON_SECOND_PER_KILOGRAM"); }
            }
        public static Unit GIGANEWTON_SECOND_PER_KILOGRAM_PER_METRE
            {
            get { return UnitsLibrary.Current.GetUnit ("GIGANEWTON_SECOND_PER_KILOGRAM_PER_METRE"); }
            }
        public static Unit GIGAWATT
            {
            get { return UnitsLibrary.Current.GetUnit ("GIGAWATT"); }
            }
        public static Unit GIGAWATT_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("GIGAWATT_HOUR"); }
            }
        public static Unit GRADIAN
            {
            get { return UnitsLibrary.Current.GetUnit ("GRADIAN"); }
            }
        public static Unit KILOGRAM
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM"); }
            }
        public static Unit GRAIN
            {
            get { return UnitsLibrary.Current.GetUnit ("GRAIN"); }
            }
        public static Unit GRAIN_FORCE_PER_HOUR_PER_FOOT_SQUARED_PER_INCH_HG_CONVENTIONAL
            {
            get { return UnitsLibrary.Current.GetUnit ("GRAIN_FORCE_PER_HOUR_PER_FOOT_SQUARED_PER_INCH_HG_CONVENTIONAL"); }
            }
        public static Unit MILLIGRAM_PER_HOUR_PER_METRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIGRAM_PER_HOUR_PER_METRE_SQUARED"); }
            }
        public static Unit GRAIN_MASS_PER_HOUR_PER_FOOT_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("GRAIN_MASS_PER_HOUR_PER_FOOT_SQUARED"); }
            }
        public static Unit KILOGRAM_PER_KILOGRAM
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_PER_KILOGRAM"); }
            }
        public static Unit GRAIN_MASS_PER_POUND_MASS
            {
            get { return UnitsLibrary.Current.GetUnit ("GRAIN_MASS_PER_POUND_MASS"); }
            }
        public static Unit GRAM
            {
            get { return UnitsLibrary.Current.GetUnit ("GRAM"); }
            }
        public static Unit KILOGRAM_PER_METRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_PER_METRE_CUBED"); }
            }
        public static Unit GRAM_PER_CENTIMETRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("GRAM_PER_CENTIMETRE_CUBED"); }
            }
        public static Unit MILLIGRAM_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIGRAM_PER_SECOND"); }
            }
        public static Unit GRAM_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("GRAM_PER_DAY"); }
            }
        public static Unit GRAM_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("GRAM_PER_HOUR"); }
            }
        public static Unit POUND_PER_ACRE
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_PER_ACRE"); }
            }
        public static Unit GRAM_PER_METRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("GRAM_PER_METRE_SQUARED"); }
            }
        public static Unit GRAM_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("GRAM_PER_MINUTE"); }
            }
        public static Unit GRAM_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("GRAM_PER_SECOND"); }
            }
        public static Unit GUEST
            {
            get { return UnitsLibrary.Current.GetUnit ("GUEST"); }
            }
        public static Unit HECTARE
            {
            get { return UnitsLibrary.Current.GetUnit ("HECTARE"); }
            }
        public static Unit HECTOPASCAL
            {
            get { return UnitsLibrary.Current.GetUnit ("HECTOPASCAL"); }
            }
        public static Unit HERTZ
            {
            get { return UnitsLibrary.Current.GetUnit ("HERTZ"); }
            }
        public static Unit HORIZONTAL_PER_VERTICAL
            {
            get { return UnitsLibrary.Current.GetUnit ("HORIZONTAL_PER_VERTICAL"); }
            }
        public static Unit HORSEPOWER
            {
            get { return UnitsLibrary.Current.GetUnit ("HORSEPOWER"); }
            }
        public static Unit HUNDRED_CAPITA
            {
            get { return UnitsLibrary.Current.GetUnit ("HUNDRED_CAPITA"); }
            }
        public static Unit INCH
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH"); }
            }
        public static Unit INCH_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_CUBED"); }
            }
        public static Unit INCH_FOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_FOOT"); }
            }
        public static Unit INCH_METRE
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_METRE"); }
            }
        public static Unit INCH_OF_H2O_AT_32_FAHRENHEIT
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_OF_H2O_AT_32_FAHRENHEIT"); }
            }
        public static Unit INCH_OF_H2O_AT_39_2_FAHRENHEIT
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_OF_H2O_AT_39_2_FAHRENHEIT"); }
            }
        public static Unit INCH_OF_H2O_AT_60_FAHRENHEIT
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_OF_H2O_AT_60_FAHRENHEIT"); }
            }
        public static Unit INCH_OF_HG_AT_32_FAHRENHEIT
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_OF_HG_AT_32_FAHRENHEIT"); }
            }
        public static Unit INCH_OF_HG_AT_60_FAHRENHEIT
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_OF_HG_AT_60_FAHRENHEIT"); }
            }
        public static Unit INCH_OF_HG_CONVENTIONAL
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_OF_HG_CONVENTIONAL"); }
            }
        public static Unit INCH_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_PER_DAY"); }
            }
        public static Unit INCH_PER_DEGREE
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_PER_DEGREE"); }
            }
        public static Unit INCH_PER_FOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_PER_FOOT"); }
            }
        public static Unit INCH_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_PER_HOUR"); }
            }
        public static Unit MILLIMETRE_PER_HOUR_PER_DEGREE_CELSIUS
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_PER_HOUR_PER_DEGREE_CELSIUS"); }
            }
        public static Unit INCH_PER_HOUR_PER_DEGREE_FAHRENHEIT
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_PER_HOUR_PER_DEGREE_FAHRENHEIT"); }
            }
        public static Unit INCH_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_PER_MINUTE"); }
            }
        public static Unit INCH_PER_RADIAN
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_PER_RADIAN"); }
            }
        public static Unit INCH_PER_REVOLUTION
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_PER_REVOLUTION"); }
            }
        public static Unit INCH_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_PER_SECOND"); }
            }
        public static Unit INCH_POUND_FORCE_PER_SECOND_INCH_FAHRENHEIT
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_POUND_FORCE_PER_SECOND_INCH_FAHRENHEIT"); }
            }
        public static Unit INCH_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_SQUARED"); }
            }
        public static Unit INCH_SQUARED_INCH_HG_CONVENTIONAL_HOUR_PER_GRAIN_MASS
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_SQUARED_INCH_HG_CONVENTIONAL_HOUR_PER_GRAIN_MASS"); }
            }
        public static Unit MILLIMETRE_SQUARED_PER_METRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_SQUARED_PER_METRE_SQUARED"); }
            }
        public static Unit INCH_SQUARED_PER_FOOT_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_SQUARED_PER_FOOT_SQUARED"); }
            }
        public static Unit INCH_TO_THE_FOURTH
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_TO_THE_FOURTH"); }
            }
        public static Unit INCH_TO_THE_SIXTH
            {
            get { return UnitsLibrary.Current.GetUnit ("INCH_TO_THE_SIXTH"); }
            }
        public static Unit KILOWATT_HOUR_PER_METRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOWATT_HOUR_PER_METRE_CUBED"); }
            }
        public static Unit JOULE_PER_METRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("JOULE_PER_METRE_CUBED"); }
            }
        public static Unit KILOAMPERE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOAMPERE"); }
            }
        public static Unit KILOBTU
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOBTU"); }
            }
        public static Unit KILOBTU_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOBTU_PER_HOUR"); }
            }
        public static Unit KILOGRAM_FORCE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_FORCE"); }
            }
        public static Unit POUND_FORCE_FOOT_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_FORCE_FOOT_SQUARED"); }
            }
        public static Unit KILOGRAM_FORCE_METRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_FORCE_METRE_SQUARED"); }
            }
        public static Unit KILOGRAM_FORCE_PER_CENTIMETRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_FORCE_PER_CENTIMETRE_SQUARED"); }
            }
        public static Unit KILOGRAM_FORCE_PER_CENTIMETRE_SQUARED_GAUGE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_FORCE_PER_CENTIMETRE_SQUARED_GAUGE"); }
            }
        public static Unit KILOGRAM_FORCE_PER_METRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_FORCE_PER_METRE_SQUARED"); }
            }
        public static Unit KILOGRAM_PER_CENTIMETRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_PER_CENTIMETRE_CUBED"); }
            }
        public static Unit KILOGRAM_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_PER_DAY"); }
            }
        public static Unit KILOGRAM_PER_DECIMETRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_PER_DECIMETRE_CUBED"); }
            }
        public static Unit KILOGRAM_PER_HECTARE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_PER_HECTARE"); }
            }
        public static Unit KILOGRAM_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_PER_HOUR"); }
            }
        public static Unit KILOGRAM_PER_KILOWATTHOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_PER_KILOWATTHOUR"); }
            }
        public static Unit KILOGRAM_PER_LITRE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_PER_LITRE"); }
            }
        public static Unit KILOGRAM_PER_METRE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_PER_METRE"); }
            }
        public static Unit KILOGRAM_PER_METRE_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_PER_METRE_PER_SECOND"); }
            }
        public static Unit KILOGRAM_PER_METRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_PER_METRE_SQUARED"); }
            }
        public static Unit KILOGRAM_PER_MILLIMETRE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_PER_MILLIMETRE"); }
            }
        public static Unit KILOGRAM_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_PER_MINUTE"); }
            }
        public static Unit KILOGRAM_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOGRAM_PER_SECOND"); }
            }
        public static Unit KILOJOULE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOJOULE"); }
            }
        public static Unit KILOJOULE_PER_KILOGRAM
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOJOULE_PER_KILOGRAM"); }
            }
        public static Unit KILOJOULE_PER_KILOMOLE_PER_DELTA_DEGREE_KELVIN
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOJOULE_PER_KILOMOLE_PER_DELTA_DEGREE_KELVIN"); }
            }
        public static Unit KILOJOULE_PER_METRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOJOULE_PER_METRE_CUBED"); }
            }
        public static Unit KILOMETRE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOMETRE"); }
            }
        public static Unit KILOMETRE_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOMETRE_PER_HOUR"); }
            }
        public static Unit KILOMETRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOMETRE_SQUARED"); }
            }
        public static Unit MOLE_PER_METRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("MOLE_PER_METRE_CUBED"); }
            }
        public static Unit KILOMOLE_PER_METRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOMOLE_PER_METRE_CUBED"); }
            }
        public static Unit MOLE_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("MOLE_PER_SECOND"); }
            }
        public static Unit KILOMOLE_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOMOLE_PER_SECOND"); }
            }
        public static Unit KILONEWTON
            {
            get { return UnitsLibrary.Current.GetUnit ("KILONEWTON"); }
            }
        public static Unit NEWTON_PER_METRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("NEWTON_PER_METRE_CUBED"); }
            }
        public static Unit KILONEWTON_PER_FOOT_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("KILONEWTON_PER_FOOT_CUBED"); }
            }
        public static Unit KILONEWTON_PER_METRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("KILONEWTON_PER_METRE_CUBED"); }
            }
        public static Unit KILOPASCAL_GAUGE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOPASCAL_GAUGE"); }
            }
        public static Unit KILOPOUND_FORCE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOPOUND_FORCE"); }
            }
        public static Unit VOLT
            {
            get { return UnitsLibrary.Current.GetUnit ("VOLT"); }
            }
        public static Unit KILOVOLT
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOVOLT"); }
            }
        public static Unit VOLT_AMPERE
            {
            get { return UnitsLibrary.Current.GetUnit ("VOLT_AMPERE"); }
            }
        public static Unit KILOVOLT_AMPERE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOVOLT_AMPERE"); }
            }
        public static Unit VOLT_AMPERE_REACTIVE
            {
            get { return UnitsLibrary.Current.GetUnit ("VOLT_AMPERE_REACTIVE"); }
            }
        public static Unit KILOVOLT_AMPERE_REACTIVE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOVOLT_AMPERE_REACTIVE"); }
            }
        public static Unit KILOWATT_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOWATT_HOUR"); }
            }
        public static Unit KILOWATT_HOUR_PER_FOOT_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOWATT_HOUR_PER_FOOT_CUBED"); }
            }
        public static Unit KILOWATT_HOUR_PER_MILLION_GALLON
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOWATT_HOUR_PER_MILLION_GALLON"); }
            }
        public static Unit KILOWATT_HOUR_PER_MILLION_LITRE
            {
            get { return UnitsLibrary.Current.GetUnit ("KILOWATT_HOUR_PER_MILLION_LITRE"); }
            }
        public static Unit KIP_FORCE_PER_INCH_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("KIP_FORCE_PER_INCH_SQUARED"); }
            }
        public static Unit KIP_PER_FOOT_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("KIP_PER_FOOT_CUBED"); }
            }
        public static Unit KNOT
            {
            get { return UnitsLibrary.Current.GetUnit ("KNOT"); }
            }
        public static Unit KNOT_INTERNATIONAL
            {
            get { return UnitsLibrary.Current.GetUnit ("KNOT_INTERNATIONAL"); }
            }
        public static Unit LITRE
            {
            get { return UnitsLibrary.Current.GetUnit ("LITRE"); }
            }
        public static Unit LITRE_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("LITRE_PER_DAY"); }
            }
        public static Unit LITRE_PER_HECTARE_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("LITRE_PER_HECTARE_PER_DAY"); }
            }
        public static Unit LITRE_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("LITRE_PER_HOUR"); }
            }
        public static Unit LITRE_PER_KILOMETRE_SQUARED_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("LITRE_PER_KILOMETRE_SQUARED_PER_DAY"); }
            }
        public static Unit LITRE_PER_METRE_SQUARED_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("LITRE_PER_METRE_SQUARED_PER_SECOND"); }
            }
        public static Unit LITRE_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("LITRE_PER_MINUTE"); }
            }
        public static Unit LITRE_PER_SEC_PER_SQUARE_ROOT_KPA
            {
            get { return UnitsLibrary.Current.GetUnit ("LITRE_PER_SEC_PER_SQUARE_ROOT_KPA"); }
            }
        public static Unit LITRE_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("LITRE_PER_SECOND"); }
            }
        public static Unit LONG_TON
            {
            get { return UnitsLibrary.Current.GetUnit ("LONG_TON"); }
            }
        public static Unit LONG_TON_FORCE
            {
            get { return UnitsLibrary.Current.GetUnit ("LONG_TON_FORCE"); }
            }
        public static Unit LUMEN
            {
            get { return UnitsLibrary.Current.GetUnit ("LUMEN"); }
            }
        public static Unit LUX
            {
            get { return UnitsLibrary.Current.GetUnit ("LUX"); }
            }
        public static Unit LUMEN_PER_FOOT_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("LUMEN_PER_FOOT_SQUARED"); }
            }
        public static Unit MEGA_LITRE_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("MEGA_LITRE_PER_DAY"); }
            }
        public static Unit MEGAGRAM
            {
            get { return UnitsLibrary.Current.GetUnit ("MEGAGRAM"); }
            }
        public static Unit MEGAJOULE
            {
            get { return UnitsLibrary.Current.GetUnit ("MEGAJOULE"); }
            }
        public static Unit MEGAJOULE_PER_METRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("MEGAJOULE_PER_METRE_CUBED"); }
            }
        public static Unit MEGANEWTON_SECOND_PER_METRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("MEGANEWTON_SECOND_PER_METRE_SQUARED"); }
            }
        public static Unit MEGAPASCAL
            {
            get { return UnitsLibrary.Current.GetUnit ("MEGAPASCAL"); }
            }
        public static Unit MEGAPASCAL_GAUGE
            {
            get { return UnitsLibrary.Current.GetUnit ("MEGAPASCAL_GAUGE"); }
            }
        public static Unit MEGAVOLT
            {
            get { return UnitsLibrary.Current.GetUnit ("MEGAVOLT"); }
            }
        public static Unit MEGAVOLT_AMPERE
            {
            get { return UnitsLibrary.Current.GetUnit ("MEGAVOLT_AMPERE"); }
            }
        public static Unit MEGAVOLT_AMPERE_REACTIVE
            {
            get { return UnitsLibrary.Current.GetUnit ("MEGAVOLT_AMPERE_REACTIVE"); }
            }
        public static Unit MEGAWATT
            {
            get { return UnitsLibrary.Current.GetUnit ("MEGAWATT"); }
            }
        public static Unit MEGAWATT_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("MEGAWATT_HOUR"); }
            }
        public static Unit METRE_CUBED_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_CUBED_PER_DAY"); }
            }
        public static Unit METRE_CUBED_PER_HECTARE_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_CUBED_PER_HECTARE_PER_DAY"); }
            }
        public static Unit METRE_CUBED_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_CUBED_PER_HOUR"); }
            }
        public static Unit METRE_CUBED_PER_KILOMETRE_SQUARED_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_CUBED_PER_KILOMETRE_SQUARED_PER_DAY"); }
            }
        public static Unit METRE_CUBED_PER_KILOMOLE
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_CUBED_PER_KILOMOLE"); }
            }
        public static Unit METRE_CUBED_PER_METRE_SQUARED_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_CUBED_PER_METRE_SQUARED_PER_DAY"); }
            }
        public static Unit METRE_CUBED_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_CUBED_PER_MINUTE"); }
            }
        public static Unit METRE_HORIZONTAL_PER_METRE_VERTICAL
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_HORIZONTAL_PER_METRE_VERTICAL"); }
            }
        public static Unit METRE_KILOMETRE
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_KILOMETRE"); }
            }
        public static Unit METRE_METRE
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_METRE"); }
            }
        public static Unit METRE_OF_H2O_CONVENTIONAL
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_OF_H2O_CONVENTIONAL"); }
            }
        public static Unit METRE_PER_CENTIMETRE
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_PER_CENTIMETRE"); }
            }
        public static Unit METRE_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_PER_DAY"); }
            }
        public static Unit METRE_PER_DEGREE
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_PER_DEGREE"); }
            }
        public static Unit METRE_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_PER_HOUR"); }
            }
        public static Unit METRE_PER_KILOMETRE
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_PER_KILOMETRE"); }
            }
        public static Unit METRE_PER_METRE
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_PER_METRE"); }
            }
        public static Unit METRE_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_PER_MINUTE"); }
            }
        public static Unit METRE_PER_REVOLUTION
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_PER_REVOLUTION"); }
            }
        public static Unit METRE_SQUARED_DELTA_DEGREE_CELSIUS_PER_WATT
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_SQUARED_DELTA_DEGREE_CELSIUS_PER_WATT"); }
            }
        public static Unit METRE_VERTICAL_PER_METRE_HORIZONTAL
            {
            get { return UnitsLibrary.Current.GetUnit ("METRE_VERTICAL_PER_METRE_HORIZONTAL"); }
            }
        public static Unit MICROGRAM
            {
            get { return UnitsLibrary.Current.GetUnit ("MICROGRAM"); }
            }
        public static Unit MICROGRAM_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("MICROGRAM_PER_DAY"); }
            }
        public static Unit MICROGRAM_PER_FOOT_SQUARED_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("MICROGRAM_PER_FOOT_SQUARED_PER_DAY"); }
            }
        public static Unit MICROGRAM_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("MICROGRAM_PER_HOUR"); }
            }
        public static Unit MICROGRAM_PER_LITRE
            {
            get { return UnitsLibrary.Current.GetUnit ("MICROGRAM_PER_LITRE"); }
            }
        public static Unit MICROGRAM_PER_METRE_SQUARED_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("MICROGRAM_PER_METRE_SQUARED_PER_DAY"); }
            }
        public static Unit MICROGRAM_PER_METRE_SQUARED_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("MICROGRAM_PER_METRE_SQUARED_PER_SECOND"); }
            }
        public static Unit MICROGRAM_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("MICROGRAM_PER_MINUTE"); }
            }
        public static Unit MICROGRAM_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("MICROGRAM_PER_SECOND"); }
            }
        public static Unit MICROINCH
            {
            get { return UnitsLibrary.Current.GetUnit ("MICROINCH"); }
            }
        public static Unit MICROMETRE
            {
            get { return UnitsLibrary.Current.GetUnit ("MICROMETRE"); }
            }
        public static Unit MILE
            {
            get { return UnitsLibrary.Current.GetUnit ("MILE"); }
            }
        public static Unit MILE_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("MILE_PER_HOUR"); }
            }
        public static Unit MILE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("MILE_SQUARED"); }
            }
        public static Unit MILLIBAR
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIBAR"); }
            }
        public static Unit MILLIFOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIFOOT"); }
            }
        public static Unit MILLIGRAM
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIGRAM"); }
            }
        public static Unit MILLIGRAM_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIGRAM_PER_DAY"); }
            }
        public static Unit MILLIGRAM_PER_FOOT_SQUARED_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIGRAM_PER_FOOT_SQUARED_PER_DAY"); }
            }
        public static Unit MILLIGRAM_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIGRAM_PER_HOUR"); }
            }
        public static Unit MILLIGRAM_PER_LITRE
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIGRAM_PER_LITRE"); }
            }
        public static Unit MILLIGRAM_PER_METRE_SQUARED_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIGRAM_PER_METRE_SQUARED_PER_DAY"); }
            }
        public static Unit MILLIGRAM_PER_METRE_SQUARED_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIGRAM_PER_METRE_SQUARED_PER_SECOND"); }
            }
        public static Unit MILLIGRAM_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIGRAM_PER_MINUTE"); }
            }
        public static Unit MILLIINCH
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIINCH"); }
            }
        public static Unit MILLIMETRE
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE"); }
            }
        [Obsolete ("This inverse slope unit can not be converted to any other slope or inverse slope unit.", false)]
        public static Unit MILLIMETRE_HORIZONTAL_PER_METRE_VERTICAL
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_HORIZONTAL_PER_METRE_VERTICAL"); }
            }
        public static Unit MILLIMETRE_KILOMETRE
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_KILOMETRE"); }
            }
        public static Unit MILLIMETRE_METRE
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_METRE"); }
            }
        public static Unit MILLIMETRE_MILE
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_MILE"); }
            }
        public static Unit MILLIMETRE_OF_H2O_CONVENTIONAL
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_OF_H2O_CONVENTIONAL"); }
            }
        public static Unit MILLIMETRE_OF_HG_AT_32_FAHRENHEIT
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_OF_HG_AT_32_FAHRENHEIT"); }
            }
        public static Unit MILLIMETRE_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_PER_DAY"); }
            }
        public static Unit MILLIMETRE_PER_DEGREE
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_PER_DEGREE"); }
            }
        public static Unit MILLIMETRE_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_PER_HOUR"); }
            }
        public static Unit MILLIMETRE_PER_METRE
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_PER_METRE"); }
            }
        public static Unit MILLIMETRE_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_PER_MINUTE"); }
            }
        public static Unit MILLIMETRE_PER_RADIAN
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_PER_RADIAN"); }
            }
        public static Unit MILLIMETRE_PER_REVOLUTION
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_PER_REVOLUTION"); }
            }
        public static Unit MILLIMETRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_SQUARED"); }
            }
        public static Unit MILLIMETRE_TO_THE_FOURTH
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_TO_THE_FOURTH"); }
            }
        public static Unit MILLIMETRE_TO_THE_SIXTH
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_TO_THE_SIXTH"); }
            }
        public static Unit MILLIMETRE_VERTICAL_PER_METRE_HORIZONTAL
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLIMETRE_VERTICAL_PER_METRE_HORIZONTAL"); }
            }
        public static Unit MILLINEWTON
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLINEWTON"); }
            }
        public static Unit MILLINEWTON_SECOND_PER_METRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLINEWTON_SECOND_PER_METRE_SQUARED"); }
            }
        public static Unit MILLION_GALLON
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLION_GALLON"); }
            }
        public static Unit MILLION_GALLON_IMPERIAL_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLION_GALLON_IMPERIAL_PER_DAY"); }
            }
        public static Unit MILLION_GALLON_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLION_GALLON_PER_DAY"); }
            }
        public static Unit MILLION_LITRE
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLION_LITRE"); }
            }
        public static Unit MILLION_LITRE_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLION_LITRE_PER_DAY"); }
            }
        public static Unit MILLISECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("MILLISECOND"); }
            }
        public static Unit MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("MINUTE"); }
            }
        public static Unit NEWTON
            {
            get { return UnitsLibrary.Current.GetUnit ("NEWTON"); }
            }
        public static Unit NEWTON_METRE
            {
            get { return UnitsLibrary.Current.GetUnit ("NEWTON_METRE"); }
            }
        public static Unit NEWTON_METRE_PER_RADIAN
            {
            get { return UnitsLibrary.Current.GetUnit ("NEWTON_METRE_PER_RADIAN"); }
            }
        public static Unit NEWTON_METRE_PER_DEGREE
            {
            get { return UnitsLibrary.Current.GetUnit ("NEWTON_METRE_PER_DEGREE"); }
            }
        public static Unit NEWTON_METRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("NEWTON_METRE_SQUARED"); }
            }
        public static Unit POUND_FORCE_PER_INCH
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_FORCE_PER_INCH"); }
            }
        public static Unit NEWTON_PER_METRE
            {
            get { return UnitsLibrary.Current.GetUnit ("NEWTON_PER_METRE"); }
            }
        public static Unit NEWTON_PER_METRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("NEWTON_PER_METRE_SQUARED"); }
            }
        public static Unit NEWTON_PER_MILLIMETRE
            {
            get { return UnitsLibrary.Current.GetUnit ("NEWTON_PER_MILLIMETRE"); }
            }
        public static Unit NEWTON_PER_MILLIMETRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("NEWTON_PER_MILLIMETRE_SQUARED"); }
            }
        public static Unit NEWTON_PER_RADIAN
            {
            get { return UnitsLibrary.Current.GetUnit ("NEWTON_PER_RADIAN"); }
            }
        public static Unit NONE
            {
            get { return UnitsLibrary.Current.GetUnit ("NONE"); }
            }
        public static Unit ONE_OVER_SLOPE
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_OVER_SLOPE"); }
            }
        public static Unit ONE_PER_METRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_METRE_CUBED"); }
            }
        public static Unit ONE_PER_ACRE_FOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_ACRE_FOOT"); }
            }
        public static Unit ONE_PER_ACRE_INCH
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_ACRE_INCH"); }
            }
        public static Unit ONE_PER_PASCAL
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_PASCAL"); }
            }
        public static Unit ONE_PER_BAR
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_BAR"); }
            }
        public static Unit ONE_PER_MEGAJOULE
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_MEGAJOULE"); }
            }
        public static Unit ONE_PER_BTU
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_BTU"); }
            }
        public static Unit ONE_PER_CENTIMETRE_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_CENTIMETRE_CUBED"); }
            }
        public static Unit ONE_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_DAY"); }
            }
        public static Unit ONE_PER_METRE
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_METRE"); }
            }
        public static Unit ONE_PER_FOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_FOOT"); }
            }
        public static Unit ONE_PER_FOOT_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_FOOT_CUBED"); }
            }
        public static Unit ONE_PER_METRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_METRE_SQUARED"); }
            }
        public static Unit ONE_PER_FOOT_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_FOOT_SQUARED"); }
            }
        public static Unit ONE_PER_GALLON
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_GALLON"); }
            }
        public static Unit ONE_PER_KILOWATT
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_KILOWATT"); }
            }
        public static Unit ONE_PER_HORSEPOWER
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_HORSEPOWER"); }
            }
        public static Unit ONE_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_HOUR"); }
            }
        public static Unit ONE_PER_IMPERIAL_GALLON
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_IMPERIAL_GALLON"); }
            }
        public static Unit ONE_PER_INCH_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_INCH_CUBED"); }
            }
        public static Unit ONE_PER_KILOMETRE
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_KILOMETRE"); }
            }
        public static Unit ONE_PER_KILOWATT_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_KILOWATT_HOUR"); }
            }
        public static Unit ONE_PER_LITRE
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_LITRE"); }
            }
        public static Unit ONE_PER_MILE
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_MILE"); }
            }
        public static Unit ONE_PER_MILLIMETRE
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_MILLIMETRE"); }
            }
        public static Unit ONE_PER_MILLION_GALLON
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_MILLION_GALLON"); }
            }
        public static Unit ONE_PER_MILLION_LITRE
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_MILLION_LITRE"); }
            }
        public static Unit ONE_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_MINUTE"); }
            }
        public static Unit ONE_PER_TONNE
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_TONNE"); }
            }
        public static Unit ONE_PER_SHORT_TON
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_SHORT_TON"); }
            }
        public static Unit ONE_PER_THOUSAND_FOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_THOUSAND_FOOT"); }
            }
        public static Unit ONE_PER_THOUSAND_GALLON
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_THOUSAND_GALLON"); }
            }
        public static Unit ONE_PER_THOUSAND_LITRE
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_THOUSAND_LITRE"); }
            }
        public static Unit ONE_PER_YARD_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_YARD_CUBED"); }
            }
        public static Unit ONE_PER_YEAR
            {
            get { return UnitsLibrary.Current.GetUnit ("ONE_PER_YEAR"); }
            }
        public static Unit PARTS_PER_MILLION
            {
            get { return UnitsLibrary.Current.GetUnit ("PARTS_PER_MILLION"); }
            }
        public static Unit PARTS_PER_BILLION
            {
            get { return UnitsLibrary.Current.GetUnit ("PARTS_PER_BILLION"); }
            }
        public static Unit PASCAL
            {
            get { return UnitsLibrary.Current.GetUnit ("PASCAL"); }
            }
        public static Unit PASSENGER
            {
            get { return UnitsLibrary.Current.GetUnit ("PASSENGER"); }
            }
        public static Unit PERCENT_PERCENT
            {
            get { return UnitsLibrary.Current.GetUnit ("PERCENT_PERCENT"); }
            }
        public static Unit PERCENT_SLOPE
            {
            get { return UnitsLibrary.Current.GetUnit ("PERCENT_SLOPE"); }
            }
        public static Unit PERSON_PER_METRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("PERSON_PER_METRE_SQUARED"); }
            }
        public static Unit PERSON_PER_ACRE
            {
            get { return UnitsLibrary.Current.GetUnit ("PERSON_PER_ACRE"); }
            }
        public static Unit PERSON_PER_FOOT_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("PERSON_PER_FOOT_SQUARED"); }
            }
        public static Unit PERSON_PER_HECTARE
            {
            get { return UnitsLibrary.Current.GetUnit ("PERSON_PER_HECTARE"); }
            }
        public static Unit PERSON_PER_KILOMETRE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("PERSON_PER_KILOMETRE_SQUARED"); }
            }
        public static Unit PERSON_PER_MILE_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("PERSON_PER_MILE_SQUARED"); }
            }
        public static Unit PIECE
            {
            get { return UnitsLibrary.Current.GetUnit ("PIECE"); }
            }
        public static Unit POUND
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND"); }
            }
        public static Unit POUND_FOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_FOOT"); }
            }
        public static Unit POUND_FORCE_PER_FOOT_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_FORCE_PER_FOOT_CUBED"); }
            }
        public static Unit POUND_FORCE_PER_FOOT_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_FORCE_PER_FOOT_SQUARED"); }
            }
        public static Unit POUND_FORCE_PER_INCH_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_FORCE_PER_INCH_SQUARED"); }
            }
        public static Unit POUND_FORCE_PER_INCH_SQUARED_GAUGE
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_FORCE_PER_INCH_SQUARED_GAUGE"); }
            }
        public static Unit POUND_FORCE_PER_INCH_SQUARED_PER_FOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_FORCE_PER_INCH_SQUARED_PER_FOOT"); }
            }
        public static Unit POUND_MASS_PER_FOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_MASS_PER_FOOT"); }
            }
        public static Unit POUND_MASS_PER_FOOT_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_MASS_PER_FOOT_SQUARED"); }
            }
        public static Unit POUND_MASS_PER_INCH_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_MASS_PER_INCH_SQUARED"); }
            }
        public static Unit POUND_MOLE_PER_FOOT_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_MOLE_PER_FOOT_CUBED"); }
            }
        public static Unit POUND_PER_DAY
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_PER_DAY"); }
            }
        public static Unit POUND_PER_FOOT_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_PER_FOOT_CUBED"); }
            }
        public static Unit POUND_PER_GALLON
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_PER_GALLON"); }
            }
        public static Unit POUND_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_PER_HOUR"); }
            }
        public static Unit POUND_PER_IMPERIAL_GALLON
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_PER_IMPERIAL_GALLON"); }
            }
        public static Unit POUND_PER_INCH_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_PER_INCH_CUBED"); }
            }
        public static Unit POUND_PER_MILLION_GALLON
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_PER_MILLION_GALLON"); }
            }
        public static Unit POUND_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_PER_MINUTE"); }
            }
        public static Unit POUND_PER_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("POUND_PER_SECOND"); }
            }
        public static Unit RADIAN_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("RADIAN_PER_HOUR"); }
            }
        public static Unit RADIAN_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("RADIAN_PER_MINUTE"); }
            }
        public static Unit RECIPROCAL_DELTA_DEGREE_KELVIN
            {
            get { return UnitsLibrary.Current.GetUnit ("RECIPROCAL_DELTA_DEGREE_KELVIN"); }
            }
        public static Unit RECIPROCAL_DELTA_DEGREE_CELSIUS
            {
            get { return UnitsLibrary.Current.GetUnit ("RECIPROCAL_DELTA_DEGREE_CELSIUS"); }
            }
        public static Unit RECIPROCAL_DELTA_DEGREE_FAHRENHEIT
            {
            get { return UnitsLibrary.Current.GetUnit ("RECIPROCAL_DELTA_DEGREE_FAHRENHEIT"); }
            }
        public static Unit RECIPROCAL_DELTA_DEGREE_RANKINE
            {
            get { return UnitsLibrary.Current.GetUnit ("RECIPROCAL_DELTA_DEGREE_RANKINE"); }
            }

        public static Unit RESIDENT
            {
            get { return UnitsLibrary.Current.GetUnit ("RESIDENT"); }
            }
        public static Unit REVOLUTION
            {
            get { return UnitsLibrary.Current.GetUnit ("REVOLUTION"); }
            }
        public static Unit REVOLUTION_PER_MINUTE
            {
            get { return UnitsLibrary.Current.GetUnit ("REVOLUTION_PER_MINUTE"); }
            }
        public static Unit SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("SECOND"); }
            }
        public static Unit SHORT_TON
            {
            get { return UnitsLibrary.Current.GetUnit ("SHORT_TON"); }
            }
        public static Unit SHORT_TON_FORCE
            {
            get { return UnitsLibrary.Current.GetUnit ("SHORT_TON_FORCE"); }
            }
        public static Unit SHORT_TON_PER_FOOT_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("SHORT_TON_PER_FOOT_CUBED"); }
            }
        public static Unit SHORT_TON_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("SHORT_TON_PER_HOUR"); }
            }
        public static Unit SIDE_WEIR_COEFFICIENT_US
            {
            get { return UnitsLibrary.Current.GetUnit ("SIDE_WEIR_COEFFICIENT_US"); }
            }
        public static Unit SIDE_WEIR_COEFFICIENT_SI
            {
            get { return UnitsLibrary.Current.GetUnit ("SIDE_WEIR_COEFFICIENT_SI"); }
            }
        public static Unit SLUG_PER_FOOT_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("SLUG_PER_FOOT_CUBED"); }
            }
        public static Unit STOKE
            {
            get { return UnitsLibrary.Current.GetUnit ("STOKE"); }
            }
        public static Unit STUDENT
            {
            get { return UnitsLibrary.Current.GetUnit ("STUDENT"); }
            }
        public static Unit THOUSAND_CAPITA
            {
            get { return UnitsLibrary.Current.GetUnit ("THOUSAND_CAPITA"); }
            }
        public static Unit THOUSAND_FOOT_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("THOUSAND_FOOT_SQUARED"); }
            }
        public static Unit THOUSAND_GALLON
            {
            get { return UnitsLibrary.Current.GetUnit ("THOUSAND_GALLON"); }
            }
        public static Unit THOUSAND_LITRE
            {
            get { return UnitsLibrary.Current.GetUnit ("THOUSAND_LITRE"); }
            }
        public static Unit TONNE_PER_HOUR
            {
            get { return UnitsLibrary.Current.GetUnit ("TONNE_PER_HOUR"); }
            }
        public static Unit TORR
            {
            get { return UnitsLibrary.Current.GetUnit ("TORR"); }
            }
        public static Unit UNITLESS_PERCENT
            {
            get { return UnitsLibrary.Current.GetUnit ("UNITLESS_PERCENT"); }
            }
        public static Unit UNITLESS_UNIT
            {
            get { return UnitsLibrary.Current.GetUnit ("UNITLESS_UNIT"); }
            }
        public static Unit UOR
            {
            get { return UnitsLibrary.Current.GetUnit ("UOR"); }
            }
        public static Unit UOR_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("UOR_CUBED"); }
            }
        public static Unit UOR_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("UOR_SQUARED"); }
            }
        public static Unit US_SURVEY_FOOT
            {
            get { return UnitsLibrary.Current.GetUnit ("US_SURVEY_FOOT"); }
            }
        public static Unit US_SURVEY_INCH
            {
            get { return UnitsLibrary.Current.GetUnit ("US_SURVEY_INCH"); }
            }
        public static Unit US_SURVEY_MILE
            {
            get { return UnitsLibrary.Current.GetUnit ("US_SURVEY_MILE"); }
            }
        public static Unit WATT
            {
            get { return UnitsLibrary.Current.GetUnit ("WATT"); }
            }
        public static Unit WATT_PER_DELTA_DEGREE_KELVIN
            {
            get { return UnitsLibrary.Current.GetUnit ("WATT_PER_DELTA_DEGREE_KELVIN"); }
            }
        public static Unit WATT_PER_METRE_PER_DEGREE_CELSIUS
            {
            get { return UnitsLibrary.Current.GetUnit ("WATT_PER_METRE_PER_DEGREE_CELSIUS"); }
            }
        public static Unit WATT_PER_METRE_SQUARED_PER_DELTA_DEGREE_CELSIUS
            {
            get { return UnitsLibrary.Current.GetUnit ("WATT_PER_METRE_SQUARED_PER_DELTA_DEGREE_CELSIUS"); }
            }
        public static Unit WATT_SECOND
            {
            get { return UnitsLibrary.Current.GetUnit ("WATT_SECOND"); }
            }
        public static Unit WEIR_COEFFICIENT_US
            {
            get { return UnitsLibrary.Current.GetUnit ("WEIR_COEFFICIENT_US"); }
            }
        public static Unit WEIR_COEFFICIENT_SI
            {
            get { return UnitsLibrary.Current.GetUnit ("WEIR_COEFFICIENT_SI"); }
            }
        public static Unit YARD
            {
            get { return UnitsLibrary.Current.GetUnit ("YARD"); }
            }
        public static Unit YARD_CUBED
            {
            get { return UnitsLibrary.Current.GetUnit ("YARD_CUBED"); }
            }
        public static Unit YARD_SQUARED
            {
            get { return UnitsLibrary.Current.GetUnit ("YARD_SQUARED"); }
            }
        public static Unit YEAR
            {
            get { return UnitsLibrary.Current.GetUnit ("YEAR"); }
            }
        }
    }
