/*
 * Validates vehicle identification numbers, repairs the check digit in the ninth position, and
 * reads a country, a manufacturer name and a model year from fixed positions using static lookup
 * tables. Text given to the constructor, to the VinString setter or to ConvertVin goes through
 * CalculateVinCheckDigit, which trims it and upper-cases it. When that text is 17 characters long
 * and its ninth character is not a digit, it also rewrites that character. The constructors and
 * the VinString setter then store CheckIsValid's verdict in CheckStatus. Both the correction and the validation build the
 * checksum the same way: ConvertVinCharsTo, then AddWeightsToVinPositions, then
 * GetCheckDigitFromWeighedValues. The tables are read-only after type initialization, and the
 * instance methods only forward the stored string to their static counterparts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Dorvodor.Vehicle
{
    /// <summary>
    /// Class that represents a Vehicle Identification Number (VIN).
    /// Has functions to tell COO, year, and valid status.
    /// </summary>
    public class Vin
    {
        #region Fields

        /// <summary>
        /// Zero-based index of the VIN char used to look up the country of origin.
        /// </summary>
        private const int CountryOfOriginKeyIndex = 0;

        /// <summary>
        /// Zero-based index of the VIN char used to look up the model year.
        /// </summary>
        private const int ModelYearKeyIndex = 9;

        /// <summary>
        /// Zero-based start index of the manufacturer key in the VIN.
        /// </summary>
        private const int MfgKeyStartIndex = 0;

        /// <summary>
        /// Length of the manufacturer key in the VIN.
        /// </summary>
        private const int MfgKeyLength = 3;

        /// <summary>
        /// Weights that each corresponding char value will be multiplied by when the VIN is validated.  Excludes invalid check digit character.
        /// </summary>
        private static readonly List<byte> VinWeights = new List<byte> { 8, 7, 6, 5, 4, 3, 2, 10, 0, 9, 8, 7, 6, 5, 4, 3, 2 };

        /// <summary>
        /// Letter values for the checksum, read by ConvertVinCharsTo. The keys are upper-case
        /// letters only, and I, O and Q have no entry, so any character missing here counts as 0.
        /// Digits never reach this table because they are parsed to their own value first.
        /// Examples: 'M' gives 4 and 'P' gives 7.
        /// </summary>
        private static readonly Dictionary<char, byte> VinNumberValues = new Dictionary<char, byte>
                                                                {
                                                                    { 'A', 1 }, { 'B', 2 }, { 'C', 3 }, { 'D', 4 }, { 'E', 5 }, { 'F', 6 }, { 'G', 7 }, { 'H', 8 },
                                                                    { 'J', 1 }, { 'K', 2 }, { 'L', 3 }, { 'M', 4 }, { 'N', 5 }, { 'P', 7 }, { 'R', 9 },
                                                                    { 'S', 2 }, { 'T', 3 }, { 'U', 4 }, { 'V', 5 }, { 'W', 6 }, { 'X', 7 }, { 'Y', 8 }, { 'Z', 9 }
                                                                };

        /// <summary>
        /// Look-up keyed by the VIN model char at 1-based position 10 to get the associated year.
        /// </summary>
        private static readonly Dictionary<char, int> DictModelYear = new Dictionary<char, int>
                                                          { { 'A', 1980 }, { 'B', 1981 }, { 'C', 1982 }, { 'D', 1983 }, { 'E', 1984 }, { 'F', 1985 }, { 'G', 1986 }, { 'H', 1987 }, { 'J', 1988 }, { 'K', 1989 }, { 'L', 1990 }, { 'M', 1991 },
                                                            { 'N', 1992 }, { 'P', 1993 }, { 'R', 1994 }, { 'S', 1995 }, { 'T', 1996 }, { 'V', 1997 }, { 'W', 1998 }, { 'X', 1999 }, { 'Y', 2000 }, { '1', 2001 }, { '2', 2002 }, { '3', 2003 },
                                                            { '4', 2004 }, { '5', 2005 }, { '6', 2006 }, { '7', 2007 }, { '8', 2008 }, { '9', 2009 }
                                                        };

        /// <summary>
        /// Look-up keyed by the VIN model char at 1-based position 1 to get the associated country.
        /// </summary>
        private static readonly Dictionary<char, string> DictCountryOfOrigin = new Dictionary<char, string>
                                                                   {
                                                                       { '1', "UNITED STATES" }, { '2', "CANADA" }, { '3', "MEXICO" }, { '4', "UNITED STATES" },
                                                                       { '5', "UNITED STATES" }, { '6', "AUSTRALIA" }, { '9', "BRAZIL" }, { 'J', "JAPAN" },
                                                                       { 'K', "KOREA" }, { 'L', "CHINA, TAIWAN" }, { 'M', "THAILAND" }, { 'R', "SAUDI ARABIA" },
                                                                       { 'S', "UNITED KINGDOM" }, { 'T', "HUNGARY" }, { 'V', "FRANCE" }, { 'W', "GERMANY" },
                                                                       { 'X', "RUSSIAN FEDERATION" }, { 'Y', "BELGIUM, SWEDEN" }, { 'Z', "ITALY" }
                                                                   };

        /// <summary>
        /// Compared with the first three characters after trimming and upper-casing. A match skips
        /// the character test and the whole check-digit test in CheckIsValid. The repeating-digit
        /// test and the exact-length tests still apply.
        /// </summary>
        private static readonly List<string> WmiExceptions = new List<string> { "1T9" }; //Special cases that are exceptions to regex rule for checking characters, so will pass as valid

        /// <summary>
        /// Manufacturer names keyed by the first three characters of the normalized VIN. Where one
        /// prefix covers several makes, the names are stored joined by commas in a single string,
        /// and GetManufacturer returns that string unchanged.
        /// </summary>
        private static readonly Dictionary<string, string> DictManufacturer = new Dictionary<string, string>
                                                                  { { "10T", "Ottawa" }, { "137", "AM General,Hummer" }, { "15G", "Gillig" },
                                                                      { "17N", "John Deere" }, { "18X", "WRV" }, { "19U", "Acura" }, { "1A4", "Chrysler" },
                                                                      { "1A8", "Chrysler" }, { "1AC", "AMC" }, { "1AM", "AMC" }, { "1B3", "Dodge" },
                                                                      { "1B4", "Dodge" }, { "1B6", "Dodge" }, { "1B7", "Dodge" }, { "1BA", "Blue Bird" },
                                                                      { "1BB", "Blue Bird" }, { "1BD", "Blue Bird" }, { "1C3", "Chrysler" }, { "1C4", "Chrysler" },
                                                                      { "1C6", "Chrysler" }, { "1C7", "Chrysler" }, { "1C8", "Chrysler" }, { "1C9", "Chance" },
                                                                      { "1CY", "Crane Carrier" }, { "1D3", "Dodge" }, { "1D4", "Dodge" }, { "1D5", "Dodge" },
                                                                      { "1D7", "Dodge" }, { "1D8", "Dodge" }, { "1EC", "Fleetwood" }, { "1F1", "Ford" },
                                                                      { "1F6", "Ford" }, { "1FA", "Ford" }, { "1FB", "Ford" }, { "1FC", "Ford" }, { "1FD", "Ford" },
                                                                      { "1FE", "Ford" }, { "1FM", "Ford" }, { "1FT", "Ford" }, { "1FU", "Freightliner" },
                                                                      { "1FV", "Freightliner" }, { "1G1", "Chevrolet" }, { "1G2", "Pontiac" },
                                                                      { "1G3", "Oldsmobile" }, { "1G4", "Buick" }, { "1G5", "GMC,Pontiac" }, { "1G6", "Cadillac" },
                                                                      { "1G8", "Chevrolet,Saturn" }, { "1GA", "Chevrolet" }, { "1GB", "Chevrolet" },
                                                                      { "1GC", "Chevrolet" }, { "1GD", "GMC" }, { "1GE", "Cadillac" }, { "1GF", "Flexible" },
                                                                      { "1GG", "Isuzu" }, { "1GH", "GMC,Oldsmobile,Holden" }, { "1GJ", "GMC" }, { "1GK", "GMC" },
                                                                      { "1GM", "Pontiac" }, { "1GN", "Chevrolet" }, { "1GT", "GMC" }, { "1GY", "Cadillac" },
                                                                      { "1HA", "Chevrolet" }, { "1HG", "Honda" }, { "1HS", "International" }, { "1HT", "International" },
                                                                      { "1HV", "International" }, { "1J4", "Jeep" }, { "1J7", "Jeep" }, { "1J8", "Jeep" }, { "1JC", "AMC,Jeep" },
                                                                      { "1JD", "AMC" }, { "1JT", "AMC,Jeep" }, { "1L1", "Lincoln" }, { "1LN", "Lincoln" },
                                                                      { "1M1", "Mack" }, { "1M2", "Mack" }, { "1M3", "Mack" }, { "1M8", "MCI" }, { "1ME", "Mercury" },
                                                                      { "1MR", "Lincoln" }, { "1N4", "Nissan" }, { "1N6", "Datsun,Nissan" }, { "1N9", "Neoplan" },
                                                                      { "1NK", "Kenworth" }, { "1NP", "Peterbilt" }, { "1NX", "Toyota" }, { "1P3", "Plymouth" },
                                                                      { "1P4", "Plymouth" }, { "1P7", "Plymouth" }, { "1P9", "Panoz" }, { "1RF", "Roadmaster" },
                                                                      { "1S9", "Saleen" }, { "177", "Thomas" }, { "1T8", "Thomas" }, { "1TU", "TMC" }, { "1T9", "Tico" },
                                                                      { "1V1", "Volkswagen" }, { "1VW", "Volkswagen" }, { "1WA", "Autostar" }, { "1WB", "Autostar" },
                                                                      { "1WU", "White Torronix" }, { "1WV", "Winnebago" }, { "1XK", "Kenworth" }, { "1XM", "AMC" },
                                                                      { "1XP", "Peterbilt" }, { "1Y1", "Chevrolet,Geo" }, { "1YV", "Mazda" }, { "1Z3", "Mitsubishi" },
                                                                      { "1Z5", "Mitsubishi" }, { "1Z7", "Mitsubishi" }, { "1ZV", "Ford" }, { "1ZW", "Mercury" },
                                                                      { "2A3", "Chrysler" }, { "2A4", "Chrysler" }, { "2A8", "Chrysler" }, { "2AY", "Belviria" },
                                                                      { "2B1", "Orion" }, { "2B3", "Dodge" }, { "2B4", "Dodge" }, { "2B5", "Dodge" }, { "2B6", "Dodge" },
                                                                      { "2B7", "Dodge" }, { "2B8", "Dodge" }, { "2BC", "AMC,Jeep" }, { "2C1", "Chevrolet,Geo" },
                                                                      { "2C3", "Chrysler" }, { "2C4", "Chrysler" }, { "2C6", "Chrysler" }, { "2C7", "Chrysler" },
                                                                      { "2C8", "Chrysler" }, { "2CC", "AMC,Eagle" }, { "2CK", "Geo,Pontiac" }, { "2CM", "AMC" },
                                                                      { "2CN", "Chevrolet,Geo" }, { "2D4", "Dodge" }, { "2D6", "Dodge" }, { "2D7", "Dodge" },
                                                                      { "2D8", "Dodge" }, { "2E3", "Eagle" }, { "2FA", "Ford" }, { "2FD", "Ford" }, { "2FM", "Ford" },
                                                                      { "2FT", "Ford" }, { "2FU", "Freightliner" }, { "2FV", "Freightliner" }, { "2FW", "Sterling" },
                                                                      { "2FZ", "Sterling" }, { "2G0", "GMC" }, { "2G1", "Chevrolet" }, { "2G2", "Pontiac" },
                                                                      { "2G3", "Oldsmobile" }, { "2G4", "BuickX" }, { "2G5", "GMC" }, { "2G6", "Cadillac" },
                                                                      { "2G7", "Pontiac" }, { "2G8", "Chevrolet" }, { "2GA", "Chevrolet" }, { "2GB", "Chevrolet" },
                                                                      { "2GC", "Chevrolet" }, { "2GD", "GMC" }, { "2GE", "Cadillac" }, { "2GJ", "GMC" }, { "2GK", "GMC" },
                                                                      { "2GN", "Chevrolet" }, { "2GT", "GMC" }, { "2HG", "Honda" }, { "2HH", "Acura" }, { "2HJ", "Honda" },
                                                                      { "2HK", "Honda" }, { "2HM", "Hyundai" }, { "2HN", "Acura" }, { "2HS", "International" },
                                                                      { "2HT", "International" }, { "2J4", "Jeep" }, { "2LM", "Lincoln" }, { "2M2", "Mack" },
                                                                      { "2ME", "Mercury" }, { "2MH", "Mercury" }, { "2MR", "Mercury" }, { "2NK", "Kenworth" },
                                                                      { "2NP", "Peterbilt" }, { "2P3", "Plymouth" }, { "2P4", "Plymouth" }, { "2P5", "Plymouth" },
                                                                      { "2P9", "Prevost" }, { "2PC", "Prevost" }, { "2S2", "Suzuki" }, { "2S3", "Suzuki" }, { "2T1", "Toyota" },
                                                                      { "2T2", "Lexus" }, { "2WK", "Western Star" }, { "2WL", "Western Star" }, { "2XK", "Kenworth" },
                                                                      { "2XM", "Eagle" }, { "2XP", "Peterbilt" }, { "3A4", "Chrysler" }, { "3A8", "Chrysler" }, { "3AB", "Dina" },
                                                                      { "3AK", "Freightliner" }, { "3AL", "Freightliner" }, { "3B3", "Dodge" }, { "3B4", "Dodge" },
                                                                      { "3B6", "Dodge" }, { "3B7", "Dodge" }, { "3BK", "Kenworth" }, { "3BP", "Peterbilt" }, { "3C3", "Chrysler" },
                                                                      { "3C4", "Chrysler" }, { "3C6", "Chrysler" }, { "3C7", "Chrysler" }, { "3C8", "Chrysler" }, { "3CA", "Chrysler" },
                                                                      { "3D3", "Dodge" }, { "3D5", "Dodge" }, { "3D6", "Dodge" }, { "3D7", "Dodge" }, { "3FA", "Ford" },
                                                                      { "3FC", "Ford" }, { "3FD", "Ford" }, { "3FE", "Ford,Freightliner" }, { "3FR", "Ford" }, { "3FT", "Ford" },
                                                                      { "3G0", "Holden" }, { "3G1", "Chevrolet" }, { "3G2", "Pontiac" }, { "3G4", "Buick" }, { "3G5", "Buick" },
                                                                      { "3G7", "Pontiac" }, { "3GB", "Chevrolet" }, { "3GC", "Chevrolet" }, { "3GD", "GMC" }, { "3GE", "Chevrolet" },
                                                                      { "3GK", "GMC" }, { "3GN", "Chevrolet" }, { "3GT", "GMC" }, { "3GY", "Cadillac" }, { "3HA", "International" },
                                                                      { "3HC", "International" }, { "3HG", "Honda" }, { "3HM", "Honda" }, { "3HS", "International" }, { "3HT", "International" },
                                                                      { "3LN", "Lincoln" }, { "3MA", "Mercury" }, { "3ME", "Mercury" }, { "3N1", "Nissan" }, { "3N6", "Chevrolet" },
                                                                      { "3NK", "Kenworth" }, { "3NM", "Peterbilt" }, { "3P3", "Plymouth" }, { "3TM", "Toyota" }, { "3VW", "Volkswagen" },
                                                                      { "3WK", "Kenworth" }, { "45V", "Utilimaster" }, { "46G", "Gillig" }, { "49H", "Sterling" }, { "4A3", "Mitsubishi" },
                                                                      { "4A4", "Mitsubishi" }, { "4B3", "Dodge" }, { "4C3", "Chrysler" }, { "4CD", "Oshkosh" }, { "4DR", "International" },
                                                                      { "4E3", "Eagle" }, { "4F2", "Mazda" }, { "4F4", "Mazda" }, { "4G1", "Chevrolet" }, { "4G2", "Pontiac" }, { "4GD", "GMC" },
                                                                      { "4GT", "Isuzu" }, { "4JG", "Mercedes-Benz" }, { "4KB", "Chevrolet" }, { "4KD", "GMC" }, { "4KL", "Isuzu" }, { "4M2", "Mercury" },
                                                                      { "4N1", "Nissan" }, { "4N2", "Nissan" }, { "4NU", "Isuzu" }, { "4P3", "Plymouth" }, { "4S1", "Isuzu" }, { "4S2", "Isuzu" }, { "4S3", "Subaru" },
                                                                      { "4S4", "Subaru" }, { "4S6", "Honda" }, { "4S7", "Spartan" }, { "4SL", "Magnum" }, { "4T1", "Toyota" }, { "4T3", "Toyota" }, { "4TA", "Toyota" },
                                                                      { "4US", "BMW" }, { "4UZ", "Freightliner" }, { "4V1", "Torronix" }, { "4V2", "Torronix" }, { "4V4", "Torronix" }, { "4V5", "Torronix" }, { "4VA", "Torronix" }, { "4VG", "Torronix" }, { "4VH", "Torronix" }, { "4VL", "Torronix" }, { "4VM", "Torronix" }, { "4VZ", "Spartan" }, { "54D", "Isuzu,Chevrolet" }, { "5AS", "GEM" }, { "5B4", "Workhorse" }, { "5CK", "Western Star" }, { "5FN", "Honda" }, { "5FY", "New Flyer" }, { "5GA", "Buick" }, { "5GR", "Hummer" }, { "5GT", "Hummer" }, { "5GZ", "Saturn" }, { "5J6", "Honda" }, { "5J8", "Acura" }, { "5KJ", "Western Star" }, { "5KK", "Western Star" }, { "5LM", "Lincoln" }, { "5LT", "Lincoln" }, { "5N1", "Nissan" }, { "5N3", "Infiniti" }, { "5NM", "Hyundai" }, { "5NP", "Hyundai" }, { "5PV", "Belviria" }, { "5S3", "Saab" }, { "5SX", "Amercian LeFrance" }, { "5T4", "Workhorse" }, { "5TB", "Toyota" }, { "5TD", "Toyota" }, { "5TE", "Toyota" }, { "5TF", "Toyota" }, { "5UM", "BMW" }, { "5UX", "BMW" }, { "5VC", "Autocar" }, { "5Y2", "Pontiac" }, { "6G2", "Pontiac" }, { "6MM", "Mitsubishi" }, { "6MP", "Mercury" }, { "7GZ", "GMC" }, { "7XC", "Tico" }, { "9BF", "Ford" }, { "9BW", "Volkswagen" }, { "9DW", "Volkswagen" }, { "J81", "Chevrolet,Geo" }, { "J87", "Isuzu" }, { "J8B", "Chevrolet" }, { "J8D", "GMC" }, { "J8Z", "Chevrolet" }, { "JA3", "Mitsubishi" }, { "JA4", "Mitsubishi" }, { "JA7", "Mitsubishi" }, { "JAA", "Isuzu" }, { "JAB", "Isuzu" }, { "JAC", "Isuzu" }, { "JAE", "Acura" }, { "JAL", "Isuzu,Chevrolet" }, { "JB3", "Dodge" }, { "JB4", "Dodge" }, { "JB7", "Dodge" }, { "JC2", "Ford" }, { "JD1", "Daihatsu" }, { "JD2", "Daihatsu" }, { "JE3", "Eagle" }, { "JF1", "Subaru" }, { "JF2", "Subaru" }, { "JF3", "Subaru" }, { "JF4", "Saab" }, { "JG1", "Chevrolet,Geo" }, { "JG7", "Pontiac" }, { "JGC", "Geo" }, { "JH1", "Belviria" }, { "JH2", "Belviria" }, { "JH4", "Acura" }, { "JH5", "Belviria" }, { "JHA", "Belviria" }, { "JHB", "Belviria" }, { "JHC", "Belviria" }, { "JHD", "Belviria" }, { "JHE", "Belviria" }, { "JHF", "Honda" }, { "JHG", "Honda" }, { "JHH", "Belviria" }, { "JHL", "Honda" }, { "JHM", "Honda" }, { "JHN", "Honda" }, { "JHZ", "Honda" }, { "JJ3", "Chrysler" }, { "JL6", "Mitsubishi" }, { "JLS", "Sterling" }, { "JM1", "Mazda" }, { "JM2", "Mazda" }, { "JM3", "Mazda" }, { "JN1", "Datsun,Nissan" }, { "JN3", "Nissan" }, { "JN4", "Nissan" }, { "JN6", "Datsun,Nissan" }, { "JN8", "Nissan" }, { "JNA", "Nissan" }, { "JNK", "Infiniti" }, { "JNR", "Infiniti" }, { "JNX", "Infiniti" }, { "JP3", "Plymouth" }, { "JP4", "Plymouth" }, { "JP7", "Plymouth" }, { "JR2", "Isuzu" }, { "JS2", "Suzuki" }, { "JS3", "Suzuki" }, { "JS4", "Suzuki" }, { "JT2", "Toyota" }, { "JT3", "Toyota" }, { "JT4", "Toyota" }, { "JT5", "Toyota" }, { "JT6", "Lexus" }, { "JT8", "Lexus" }, { "JTD", "Toyota" }, { "JTE", "Toyota" }, { "JTH", "Lexus" }, { "JTJ", "Lexus" }, { "JTK", "Scion" }, { "JTL", "Scion" }, { "JTM", "Toyota" }, { "JTN", "Toyota" }, { "JW6", "Mitsubishi" }, { "JW7", "Mitsubishi" }, { "KL1", "Chevrolet" }, { "KL2", "Pontiac" }, { "KL4", "Buick" }, { "KL5", "Suzuki" }, { "KL7", "Asuna,Chevrolet" }, { "KL8", "Chevrolet" }, { "KLA", "Daewoo" }, { "KM8", "Hyundai" }, { "KMF", "Hyundai" }, { "KMH", "Hyundai" }, { "KNA", "Kia" }, { "KND", "Hyundai,Kia" }, { "KNJ", "Ford" }, { "KPH", "Mitsubishi" }, { "LES", "Isuzu" }, { "LM5", "Isuzu" }, { "LRB", "Buick" }, { "LRE", "Cadillac" }, { "LSG", "Chevrolet" }, { "ML3", "Dodge" }, { "RSA", "Freightliner" }, { "RSB", "Freightliner" }, { "SA9", "Morgan" }, { "SAJ", "Jaguar" }, { "SAL", "Land Rover" }, { "SAT", "Triumph" }, { "SAX", "Sterling" }, { "SCA", "Rolls-Royce" }, { "SCB", "Bentley" }, { "SCC", "Lotus" }, { "SCF", "Aston Martin" }, { "SHH", "Honda" }, { "SHS", "Honda" }, { "TRU", "Audi" }, { "VF1", "Eagle" }, { "VF3", "Peugeot" }, { "VG6", "Mack" }, { "W04", "Buick" }, { "W06", "Cadillac" }, { "W1H", "Econic" }, { "WA1", "Audi" }, { "WAU", "Audi" }, { "WBA", "BMW" }, { "WBS", "BMW" }, { "WBX", "BMW" }, { "WD0", "Dodge" }, { "WD1", "Dodge" }, { "WD2", "Dodge" }, { "WD5", "Dodge" }, { "WD8", "Dodge" }, { "WDB", "Maybach,Mercedes-Benz" }, { "WDC", "Mercedes-Benz" }, { "WDD", "Mercedes-Benz" }, { "WDP", "Dodge" }, { "WDX", "Dodge" }, { "WDY", "Dodge" }, { "WF1", "Merkur" }, { "WKK", "Fahrzeugwerke" }, { "WME", "Mercedes-Benz" }, { "WMW", "Mini" }, { "WP0", "Porsche" }, { "WP1", "Porsche" }, { "WUA", "Audi" }, { "WV2", "Volkswagen" }, { "WV3", "Volkswagen" }, { "WVG", "Volkswagen" }, { "WVW", "Volkswagen" }, { "XTA", "Lada" }, { "YB3", "Torronix" }, { "YS3", "Saab" }, { "YV1", "Torronix" }, { "YV2", "Torronix" }, { "YV4", "Torronix" }, { "YV5", "Torronix" }, { "ZA9", "Lamborghini" }, { "ZAM", "Maserati" }, { "ZAR", "Alfa Romeo" }, { "ZC2", "Chrysler" }, { "ZFA", "Fiat" }, { "ZFF", "Ferrari" }, { "ZHW", "Lamborghini" } };
        /// <summary>
        /// Regex that checks for invalid VIN characters
        /// </summary>
        private static readonly Regex VinRegexValidCharacters = new Regex("^[a-hj-npr-zA-HJ-NPR-Z0-9]+$");

        /// <summary>
        /// Regex that checks for a digit repeated across all 17 positions
        /// </summary>
        private static readonly Regex VinRegexRepeatingNumber = new Regex("([0-9])\\1{16}");  

        /// <summary>
        /// Regex that is used to determine the good or bad status of the check digit of the VIN
        /// </summary>
        private static readonly Regex CheckDigitRegex = new Regex("[0-9X]$");

        /// <summary>
        /// Value of the VIN. 
        /// </summary>
        private string vinString;
        #endregion

        #region Constructors

        /// <summary>
        /// Instance constructor representing an empty VIN
        /// </summary>
        public Vin()
        {
            // Starting from an empty string keeps the field non-null, which gives the same result
            // CalculateVinCheckDigit would give for empty input.
            vinString = string.Empty;
            // CheckIsValid returns Empty for a zero-length string before any other test, so a
            // newly built blank Vin is never Valid.
            this.CheckStatus = CheckIsValid(vinString);
        }

        /// <summary>
        /// Instance constructor representing a 17 Character VIN.
        /// Note that the VIN safely tolerates passing a VIN string to the constructor with an invalid check digit, the check digit will be corrected.
        /// </summary>
        /// <param name="vinString">String representing a 17 character VIN.</param>
        public Vin(string vinString)
        {
            // Correction runs before validation. The stored value is therefore trimmed and
            // upper-cased, and for a 17-character input whose ninth character is not a digit it
            // carries a recomputed check digit. Null or empty input is stored as an empty string.
            this.vinString = CalculateVinCheckDigit(vinString);
            // Status is judged on the stored, already corrected string. A wrong X or letter in the
            // check position is replaced first and so does not produce InvalidCheckDigit. A wrong
            // digit there still does, because the correction leaves digits alone. CheckStatus is
            // set here and in the other constructor and the VinString setter.
            this.CheckStatus = CheckIsValid(this.vinString);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Determine the status of this Vin object.  Will set according to the most significant problem found with the VIN.
        /// </summary>
        public VinCheckStatus CheckStatus { get; private set; }

        /// <summary>
        /// Whether the status of THIS Vin instance is valid.
        /// </summary>
        /// <returns>True if the CheckStatus is Valid; otherwise, false.</returns>
        public bool IsValid
        {
            // Reads the status saved when the VIN was last given, by the constructor or the
            // VinString setter.
            get {return this.CheckStatus == VinCheckStatus.Valid;}
        }

        /// <summary>
        /// Value of the VIN; a set value gets its check digit corrected
        /// </summary>
        public string VinString
        {
            get { return this.vinString; }
            // Applies the same correction as the constructor: the stored string is trimmed,
            // upper-cased and may have its ninth character rewritten, and null becomes an empty
            // string. CheckStatus is judged again on the stored string.
            set { this.vinString = Vin.CalculateVinCheckDigit(value); this.CheckStatus = CheckIsValid(this.vinString); }
        }

        /// <summary>
        /// Trimmed and ToUpper() applied
        /// </summary>
        public string Trimmed
        {
            // Every assignment passes through CalculateVinCheckDigit, which already trims and
            // upper-cases and never returns null. For values stored that way, this therefore
            // yields the same text as VinString.
            get { return string.IsNullOrEmpty(this.VinString) ? string.Empty : this.VinString.Trim().ToUpper(); }
        }

        #endregion

        #region CountryOfOrigin

        /// <summary>
        /// Check whether characters in the VIN match expected origin row
        /// </summary>
        /// <param name="vinString">vin string to check</param>
        /// <returns>Name of the country of origin; otherwise, empty.</returns>
        public static string GetCountryOfOrigin(string vinString)
        {
            // Normalizes first so that padded or lower-case input matches the upper-case
            // dictionary keys. Null becomes empty and is caught by the length test below.
            vinString = string.IsNullOrEmpty(vinString) ? string.Empty : vinString.Trim().ToUpper();

            // CountryOfOriginKeyIndex is 0, so only an empty string fails the length test.
            // Otherwise the first character is looked up: 'W' gives GERMANY, while a character
            // with no entry, such as '7' or 'A', gives an empty string rather than an exception.
            return vinString.Length <= CountryOfOriginKeyIndex
                       ? string.Empty
                       : !DictCountryOfOrigin.TryGetValue(vinString[CountryOfOriginKeyIndex], out var countryOfOrigin) ? string.Empty : countryOfOrigin;
        }

        /// <summary>
        /// Gets the country of origin of the VIN
        /// </summary>
        /// <returns>Country if VIN is known; otherwise, empty.</returns>
        public string GetCountryOfOrigin()
        {
            // Passes the stored value, which the static method normalizes again. An empty VIN
            // gives an empty string.
            return GetCountryOfOrigin(this.VinString);
        }

        #endregion

        #region Manufacturer

        /// <summary>
        /// Check whether characters in the VIN match intended manufacturer row
        /// </summary>
        /// <param name="vinString">vin string to check</param>
        /// <returns>Name of the VIN's manufacturer</returns>
        public static string GetManufacturer(string vinString)
        {
            // Same normalization as the other lookups, so "wba..." and " WBA..." both find the
            // "WBA" key.
            vinString = string.IsNullOrEmpty(vinString) ? string.Empty : vinString.Trim().ToUpper();

            // The prefix needs only three characters, but this test also rejects a string of
            // exactly three, so at least four are required. For example, "WBA" alone returns empty
            // while "WBA1" looks up "WBA".
            if (vinString.Length <= MfgKeyLength)
            {
                return string.Empty;
            }

            // MfgKeyStartIndex is 0, so the key is the first three characters of the normalized
            // string.
            var mfgKey = vinString.Substring(MfgKeyStartIndex, MfgKeyLength);
            // An unknown three-character prefix returns empty. No shorter or partial match is
            // tried.
            return !DictManufacturer.TryGetValue(mfgKey, out var mfgName) ? string.Empty : mfgName;
        }

        /// <summary>
        /// Checks whether characters in the VIN match intended manufacturer row
        /// </summary>
        /// <returns>Name of the VIN's manufacturer</returns>
        public string GetManufacturer()
        {
            // Forwards the stored value, so an empty or very short VIN gives an empty string.
            return GetManufacturer(this.VinString);
        }

        #endregion

        #region Model Year

        /// <summary>
        /// Determines the vehicle's model year. Ambiguous up to 30-year cycle.
        /// </summary>
        /// <param name="vinString">vin string to check</param>
        /// <returns>model year; otherwise, 0</returns>
        public static int GetModelYear(string vinString)
        {
            // Normalizes so that a lower-case year character still matches the upper-case keys.
            vinString = string.IsNullOrEmpty(vinString) ? string.Empty : vinString.Trim().ToUpper();

            // The year character sits at index 9, so at least ten characters are needed. Shorter
            // input returns 0 instead of indexing past the end.
            if (vinString.Length <= ModelYearKeyIndex)
            {
                return (0);
            }

            // Characters with no entry, namely '0' and the letters I, O, Q, U and Z, give 0.
            if (!DictModelYear.TryGetValue(vinString[ModelYearKeyIndex], out var modelYear))
            {
                return (0);
            }

            // The result depends on the system clock, so the same VIN can map to a later year as
            // time passes.
            var currentYear = DateTime.Now.Year;
            // Integer division rounds down to a whole number of 30-year cycles since 1980. A
            // current year of 2009 gives 0, 2010 gives 30, and 2040 gives 60.
            var thirtyYearIteration = ((currentYear - 1980)/30)*30;
            // The cycle offset is added unless that would put the year more than two years past
            // the current one. Example with a current year of 2024 (offset 30): 'A' gives
            // 1980+30=2010, which is kept; '9' gives 2009+30=2039, which exceeds 2026, so 2009 is
            // returned.
            return modelYear + thirtyYearIteration > currentYear + 2 ? modelYear : modelYear + thirtyYearIteration;
        }

        /// <summary>
        /// Gets the vehicle's model year. Ambiguous up to 30-year cycle.
        /// </summary>
        /// <returns>Model year as string; otherwise, empty.</returns>
        public string GetModelYear()
        {
            var modelYear = GetModelYear(this.VinString);
            // A static result of 0 means no year could be read. It is returned as an empty string
            // rather than "0".
            return (modelYear == 0) ? string.Empty : modelYear.ToString();
        }

        #endregion

        #region Validate

        /// <summary>
        /// Corrects the check digit of the given VIN.
        /// </summary>
        /// <param name="vin"><see href="String"> VIN</see> to correct</param>
        /// <returns><see href="String"> Corrected VIN</see></returns>
        public static string ConvertVin(string vin)
        {
            // Output is trimmed and upper-cased. The check digit is recomputed only when the
            // string is exactly 17 characters long and its ninth character is not a digit 0–9.
            return CalculateVinCheckDigit(vin);
        }

        /// <summary>
        /// Check the validity of the given VIN.
        /// </summary>
        /// <param name="vin"><see href="String">Vin</see> to check</param>
        /// <returns><see cref="VinCheckStatus">Returns the VinCheckStatus of the given VIN</see></returns>
        public static VinCheckStatus CheckIsValid(string vin)
        {
            // Normalizing here lets callers pass raw input. The letter lookups in the checksum
            // need upper-case letters to match VinNumberValues.
            vin = string.IsNullOrEmpty(vin) ? string.Empty : vin.Trim().ToUpper();

            // Empty VIN
            if (vin.Length == 0)
            {
                // Null, empty and all-whitespace input are all reported as Empty before anything
                // else.
                return VinCheckStatus.Empty;
            }

            // The length guard keeps Substring from throwing on one- or two-character input. The
            // flag is used twice: to skip the character test here and to skip the checksum later.
            var exclException = vin.Length >= 3 && WmiExceptions.Contains(vin.Substring(0, 3));

            // Invalid Characters
            if (!VinRegexValidCharacters.IsMatch(vin) && !exclException)
            {
                // Tested before length. A string that is both too long and contains an 'O'
                // therefore reports InvalidCharacters, not TooLong. The regex class leaves out I,
                // O and Q.
                return VinCheckStatus.InvalidCharacters;
            }

            // Repeating Digits
            if (VinRegexRepeatingNumber.IsMatch(vin))
            {
                // The pattern is not anchored but needs 17 identical digits in a row, so it can
                // match only input of at least 17 characters. For example, "11111111111111111"
                // stops here even though its length is right.
                return VinCheckStatus.RepeatingNumber;
            }

            // Verify length
            if (vin.Length < 17)
            {
                // A 16-character string made of allowed characters, for example, ends here.
                return VinCheckStatus.TooShort;
            }

            // Only strings of exactly 17 characters get past these two tests.
            if (vin.Length > 17)
            {
                return VinCheckStatus.TooLong;
            }

            if (exclException)
            {
                // A WMI exception of the right length is accepted without any checksum
                // calculation.
                return VinCheckStatus.Valid;
            }

            // Verify the character matches X or 0-9
            if (!CheckDigitRegex.IsMatch(vin[8].ToString()))
            {
                // The ninth character (index 8) must be a digit or X before a checksum is worth
                // computing. A letter such as 'A' there is reported as InvalidCheckDigit at once.
                return VinCheckStatus.InvalidCheckDigit;
            }

            // Convert VIN to characters
            var charArray = vin.ToCharArray();

            // Weigh the values
            var convertedChars = ConvertVinCharsTo(charArray);

            // AddWeightsToVinPositions overwrites and returns the same list, so convertedChars
            // holds weighted values after this call. The weight at index 8 is 0, so the supplied
            // check digit never affects the sum. A remainder of 10 is written as "X" and 0–9 as
            // the digit itself, then compared ordinally with the ninth character; since the text
            // was upper-cased, a lower-case 'x' also matches.
            var weighedValues = AddWeightsToVinPositions(convertedChars);

            // Get the check digit value
            var checkdigitValue = GetCheckDigitFromWeighedValues(weighedValues);

            // Convert to sting for compare
            var calculatedCheckDigit = checkdigitValue == 10 ? "X" : checkdigitValue.ToString();

            // Get the supplied check digit value
            // Compare
            return string.Compare(charArray[8].ToString(), calculatedCheckDigit, StringComparison.Ordinal) != 0
                ? VinCheckStatus.InvalidCheckDigit
                : VinCheckStatus.Valid;
        }

        /// <summary>
        /// Check the validity of THIS Vin instance.
        /// </summary>
        /// <returns><see cref="VinCheckStatus">Returns the VinCheckStatus of the given Vin object</see></returns>
        public VinCheckStatus CheckIsValid()
        {
            // Re-evaluates the current VinString, unlike IsValid, which reads the status stored
            // when the VIN was given.
            return CheckIsValid(this.VinString);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Validates then corrects the check digit in the VIN
        /// </summary>
        /// <param name="vin"><see href="String"> VIN</see> to correct</param>
        /// <returns><see href="String"> Corrected VIN</see></returns>
        private static string CalculateVinCheckDigit(string vin)
        {
            // Null and empty input both return an empty string, so every caller of this method
            // gets a non-null result.
            if (string.IsNullOrEmpty(vin) || vin.Length == 0)
            {
                return string.Empty;
            }

            // The array is built from the trimmed, upper-cased input. Letters are looked up against
            // upper-case keys, so the digit computed here matches CheckIsValid's result.
            var tmpVinChars = vin.Trim().ToUpper().ToCharArray();

            // If we are not the correct length or the 9th character already contains a digit, just return the text
            if (tmpVinChars.Length != 17 || (string.Compare((tmpVinChars[8]).ToString(), ('X').ToString(), StringComparison.Ordinal) != 0 && Regex.IsMatch((tmpVinChars[8]).ToString(), "^[0-9X]$")))
            {
                // Returns the text only trimmed and upper-cased when its trimmed length is not
                // 17, or when the ninth character is a digit 0–9; an existing digit is therefore
                // never replaced, even if wrong. An X or any other character there is recomputed.
                // Padding does not count toward the length, since trimming happens before this test. Below,
                // remainders 0–9 become a digit character through char.TryParse. For 10, the text
                // "10" fails to parse, and 'X' is written instead.
                return vin.Trim().ToUpper();
            }

            //Get the vin check digit value
            var checkdigitValue = GetCheckDigitFromWeighedValues(AddWeightsToVinPositions(ConvertVinCharsTo(tmpVinChars)));

            //Try and parse the character
            char.TryParse(checkdigitValue.ToString(), out var tmpcheckChar);

            //Correct the VIN Character
            tmpVinChars[8] = (checkdigitValue == 10 ? 'X' : tmpcheckChar);

            // Return the correct VIN Build a new VIN string and upper case it
            return new string(tmpVinChars).Trim().ToUpper();
        }
        /// <summary>
        /// Get the vin check digit value from calculating weighed values.
        /// </summary>
        /// <param name="convertedChars">weighed converted characters.</param>
        /// <returns>returns check digit</returns>
        private static byte GetCheckDigitFromWeighedValues(List<byte> convertedChars)
        {
            // Summing into an int keeps the total from wrapping. Each weighted value is at most 90
            // (9 × 10), and 17 of them stay far below int limits.
            var sumValues = 0;

            //Iterate the characters and sum them
            foreach (var vinChar in convertedChars)
            {
                sumValues += vinChar;
            }

            //Get the check digit
            var checkdigitValue = (byte)(sumValues % 11);
            // The result is always 0–10, and callers treat 10 as 'X'. Example: for
            // "1M8GDM9AXKP042788" the values 1,4,8,7,4,4,9,1,0,2,7,0,4,2,7,8,8 times the weights
            // 8,7,6,5,4,3,2,10,0,9,8,7,6,5,4,3,2 sum to 351. Since 351 % 11 = 10, the check digit
            // is X.
            return checkdigitValue;
        }

        /// <summary>
        /// Add weights (multiply each number) to each value.
        /// </summary>
        /// <param name="convertedChars">list of convereted chars</param>
        /// <returns>list of weighed values</returns>
        private static List<byte> AddWeightsToVinPositions(List<byte> convertedChars)
        {
            // weighedValues refers to the same list object as convertedChars, so the input list is
            // overwritten in place and also returned. The loop stops at the shorter of the two
            // lists. Input longer than 17 keeps its extra entries unweighted, and shorter input
            // weights only the positions it has.
            List<byte> weighedValues = convertedChars;

            //Weigh each VIN Char
            for (int i = 0; i < convertedChars.Count && i < VinWeights.Count; i++)
            {
                //Weigh the character
                weighedValues[i] = (byte)(convertedChars[i]*VinWeights[i]);
            }

            // The returned list still has one entry per input character, in position order, which
            // GetCheckDigitFromWeighedValues simply sums.
            return weighedValues;
        }

        /// <summary>
        /// Converts a characters into a list of numbers
        /// </summary>
        /// <param name="vinCharArray">array of chars</param>
        /// <returns>list of converted chars</returns>
        private static List<byte> ConvertVinCharsTo(char[] vinCharArray)
        {
            // 17 is only the initial capacity. The list grows to one entry per character of the
            // array, whatever its length.
            var convertedChars = new List<byte>(17);
            // Convert all of the letters to numbers
            for (int i = 0; i < vinCharArray.Length; i++)
            {
                //Try to parse the char to a number
                byte tmpValue = 0;
                // A single digit character parses to its own value 0–9. For example, '8' adds 8.
                if (byte.TryParse(vinCharArray[i].ToString(), out tmpValue))
                {
                    //Add the number value used for summing
                    convertedChars.Add(tmpValue);
                }
                else if (i == 8)
                {
                    // Index 8 is the check-digit slot. A non-digit there, such as 'X', counts as 0
                    // instead of its letter value, and its weight is 0 as well.
                    convertedChars.Add(0);
                }
                else
                {
                    //Add the converted character value to the list
                    tmpValue = 0;
                    // Other characters use the letter table. Anything without an entry, including
                    // lower-case letters and I, O and Q, adds 0, so the list always keeps one
                    // entry per position.
                    convertedChars.Add(VinNumberValues.TryGetValue(vinCharArray[i], out tmpValue) ? tmpValue : (byte)0);
                }
            }

            // The list stays aligned with the input array. AddWeightsToVinPositions relies on this
            // to pair each value with the VinWeights entry at the same index.
            return convertedChars;
        }
        /// <summary>
        /// Tries to convert a string to a byte
        /// </summary>
        /// <param name="s">input string</param>
        /// <param name="value">output object, value.</param>
        /// <returns>true if converted, false if not</returns>
        private static bool TryParse(string s, out byte value)
        {
            try
            {
                // Byte.Parse throws for null, for non-numeric text and for values above 255. Any
                // such exception is caught below.
                value = Byte.Parse(s);
                return true;
            }
            catch (Exception)
            {
                // On failure the out value is 0 and the result is false, so callers can branch on
                // the return value alone.
                value = 0;
                return false;
            }
        }

        /// <summary>
        /// Succeeds only when Convert.ToChar accepts the string, which requires exactly one
        /// character. Null or longer text throws, is caught, and yields '\0' with false.
        /// </summary>
        private static bool TryParse(string s, out char value)
        {
            try 
            {   
                value = System.Convert.ToChar(s);
                return true;      
            }   
            catch (Exception)
            {   
                value = '\0';
                return false;
            } 
        }

        #endregion

        /// <summary>
        /// True for a valid VIN; unless a valid VIN is forced, a VIN whose only fault is its check digit passes too.
        /// </summary>
        public static bool IsValidVIN(string vin, bool forceValidVin)
        {
            var status = CheckIsValid(vin);
            return status == VinCheckStatus.Valid || (!forceValidVin && status == VinCheckStatus.InvalidCheckDigit);
        }
    }
}
