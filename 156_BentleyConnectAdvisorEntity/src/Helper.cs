/*
 * Translates country IDs into display names through a static lookup table. The static constructor
 * builds the dictionary once by calling PopulateCountryIDs, and GetCountryName then lowercases its
 * argument and looks it up, returning the name or null. Keys are lowercased at insertion and again
 * at lookup, so an ID matches regardless of letter case. EventItem's Country setter is one caller,
 * and it turns a null result into an empty string.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Entity
{
    /// <summary>
    /// The static class has no instances; its only state is s_CountryIDs, shared by every caller in
    /// the process, and after construction that table is only read.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Maps lowercased ID strings to names and is filled only in the static constructor. The
        /// readonly modifier fixes the reference, not the dictionary's contents.
        /// </summary>
        private static readonly Dictionary<string, string> s_CountryIDs;

        /// <summary>
        /// The runtime runs this once, before the first access to any Helper member, so the table
        /// is populated whenever GetCountryName runs.
        /// </summary>
        static Helper()
        {
            s_CountryIDs = new Dictionary<string, string>();
            // If populating throws, the error surfaces as a TypeInitializationException, and every
            // later use of Helper fails with it.
            PopulateCountryIDs();
        }

        /// <summary>
        /// Dictionary.Add throws on a key that is already present, so each ID added here must stay
        /// distinct after ToLower, or the static constructor stops. Several names appear under more
        /// than one key, such as Luxembourg and Serbia, and each of those keys returns the same
        /// name.
        /// </summary>
        private static void PopulateCountryIDs()
        {
            // ToLower on each key matches the lowercasing done in GetCountryName, so an ID can be
            // written here in any letter case.
            s_CountryIDs.Add("60bad291-387e-4e9f-a394-0eb3683952db".ToLower(), "United States");
            s_CountryIDs.Add("405a97ee-fbea-443c-83ae-fa6f0ce26573".ToLower(), "France");
            s_CountryIDs.Add("d2c08e86-95da-47a4-9270-30a5e8303f8a".ToLower(), "China");
            s_CountryIDs.Add("c7d5aac0-c199-4f5e-b2fe-1872753eab97".ToLower(), "Brazil");
            s_CountryIDs.Add("59f3fb96-f755-42fa-8ac2-c420d6a03d53".ToLower(), "Canada");

            s_CountryIDs.Add("32e4a38f-b2e2-47ef-9561-c60fd012a6f4".ToLower(), "Austria");
            s_CountryIDs.Add("9ef243aa-ff6e-461c-87cb-ed40a38c8b89".ToLower(), "Azerbaijan");
            s_CountryIDs.Add("6256d649-2ae5-463d-bd62-3e4157f2422c".ToLower(), "Belarus");
            s_CountryIDs.Add("fc4d637a-bb23-4623-aa19-2e136d2ab5b8".ToLower(), "Belgium");
            s_CountryIDs.Add("b69ef6c2-cf60-4357-8650-f791a409020a".ToLower(), "Bosnia and Herzegovina");
            s_CountryIDs.Add("fad16168-04d2-4126-8411-0da6e8a1c15f".ToLower(), "Bulgaria");
            s_CountryIDs.Add("ec49e739-2608-46e8-a397-1b7113df4f0e".ToLower(), "Croatia");
            s_CountryIDs.Add("12f0b209-8ec2-4367-af0f-5a270d0f776f".ToLower(), "Czech Republic");
            s_CountryIDs.Add("9baa1319-1f6d-4609-a1ca-3c661bf533fe".ToLower(), "Denmark");
            s_CountryIDs.Add("8c6070b9-ed52-42da-b288-02b3d0726173".ToLower(), "Estonia");
            s_CountryIDs.Add("c0a3dbc5-da4d-4c05-8ee4-0626949f196c".ToLower(), "Finland");
            s_CountryIDs.Add("3cd86291-c773-48ac-afbe-aba872762583".ToLower(), "Germany");
            s_CountryIDs.Add("325ba9f2-b249-47f2-b4df-0159b9999a01".ToLower(), "Greece");
            s_CountryIDs.Add("92c4726f-675d-4dd8-a5b8-94d1187be532".ToLower(), "Hungary");
            s_CountryIDs.Add("1f11e328-e46b-467d-bb6b-3ef3223e85ec".ToLower(), "Iceland");
            s_CountryIDs.Add("676154a6-888d-4011-96b4-70a6bc3c42fc".ToLower(), "Italy");
            s_CountryIDs.Add("36106e5d-107f-452b-ae0a-0f2dc87187df".ToLower(), "Kazakhstan");
            s_CountryIDs.Add("19e56562-c5bf-467e-bbf8-1eff238dc3af".ToLower(), "Latvia");
            s_CountryIDs.Add("d8208e64-5c9e-4fbb-86b6-7ce529108295".ToLower(), "Lithuania");
            s_CountryIDs.Add("570b839c-ae23-44e0-88c2-25d507160f3e".ToLower(), "Luxembourg");
            s_CountryIDs.Add("d2c62a80-d72e-4707-b95c-64e978c3a8b3".ToLower(), "Netherlands");
            s_CountryIDs.Add("7ecbb39b-af1f-4bf7-abbd-d71cd9db9eae".ToLower(), "Norway");
            s_CountryIDs.Add("83908c4f-c172-4b48-a931-dfe0a7f103bb".ToLower(), "Poland");
            s_CountryIDs.Add("35505aaa-5620-461c-852d-73666c8c3bbb".ToLower(), "Portugal");
            s_CountryIDs.Add("2537a8c0-a820-4bb0-a278-0629719217eb".ToLower(), "Romania");
            s_CountryIDs.Add("112926ce-0408-4ed5-abb2-8fd30c2fd102".ToLower(), "Serbia");
            s_CountryIDs.Add("8d4463e4-7c5f-4ccf-bef5-d79b8aef9964".ToLower(), "Slovakia");
            s_CountryIDs.Add("2be130a7-0793-40bd-9817-e7d1b64a866d".ToLower(), "Slovenia");
            s_CountryIDs.Add("e8e1ff56-0a69-4b5b-a269-716a9ca17f10".ToLower(), "Spain");
            s_CountryIDs.Add("be578d72-3053-4653-b3fe-8fe2594d7312".ToLower(), "Sweden");
            s_CountryIDs.Add("8ac41c60-425d-4504-aecf-21e8a4a5ff60".ToLower(), "Switzerland");
            s_CountryIDs.Add("8a8670f9-4f5f-4b70-af4a-bee1af7cf2ec".ToLower(), "United Kingdom");
            
            s_CountryIDs.Add("b86ef680-25fa-4212-b63a-7b089a0abf04".ToLower(), "Argentina");
            s_CountryIDs.Add("f5ef919c-c836-414a-9dbe-74cd6205374a".ToLower(), "Bolivia");
            s_CountryIDs.Add("7c0437f1-062c-4e15-a1ed-c82c338da7a1".ToLower(), "Chile");
            s_CountryIDs.Add("bba40f21-9568-4e7b-9667-c834f3e28283".ToLower(), "Colombia");
            s_CountryIDs.Add("1c5f9129-f753-44e6-838e-98abaad6d495".ToLower(), "Ecuador");
            s_CountryIDs.Add("87b0e6ba-7daf-482d-a8ae-628e83064434".ToLower(), "Mexico");
            s_CountryIDs.Add("6864b9ea-4773-470f-b080-de2c4de4ad96".ToLower(), "Panama");
            s_CountryIDs.Add("43a303bf-99a0-4765-98ba-3e06c2d75d56".ToLower(), "Peru");
            s_CountryIDs.Add("fe5d7fd1-af55-4e46-8d98-a3734377f454".ToLower(), "Venezuela");
            
            s_CountryIDs.Add("f2f616c7-690a-4ef9-8899-7bc4c9d96f85".ToLower(), "Angola");
            s_CountryIDs.Add("f19bc616-0325-404b-8e85-42b4cb3235c3".ToLower(), "Bahrain");
            s_CountryIDs.Add("95a737e5-d11c-4d0a-a249-d0dd17f0601c".ToLower(), "Cyprus");
            s_CountryIDs.Add("9ba0e78d-a38b-42f2-ab33-590c4233afcf".ToLower(), "Egypt");
            s_CountryIDs.Add("76ac8c55-c371-4c5c-a733-52e9b7e8cc63".ToLower(), "Ethiopia");
            s_CountryIDs.Add("36d304af-2a69-454d-98f8-1d6814d3cf03".ToLower(), "Israel");
            s_CountryIDs.Add("8adc09e4-5646-4d32-94b4-481594d622d0".ToLower(), "Iraq");
            s_CountryIDs.Add("5f776a2a-a001-4232-8c60-f33b6050bf72".ToLower(), "Jordan");
            s_CountryIDs.Add("6bbec132-f64b-4556-b6b1-17fb9863a99a".ToLower(), "Kenya");
            s_CountryIDs.Add("fb296cf9-77d4-4b58-9c19-cc7588d5814d".ToLower(), "Kuwait");
            s_CountryIDs.Add("deb54b84-881e-4c6f-a9ac-2e83370a51e9".ToLower(), "Nigeria");
            s_CountryIDs.Add("ea97ba19-530e-4635-9a56-5900a8df6077".ToLower(), "Oman");
            s_CountryIDs.Add("7698ae12-de46-48b4-8a32-04760cb5ae42".ToLower(), "Qatar");
            s_CountryIDs.Add("d702b4f8-85c6-4147-9c61-d62217703957".ToLower(), "Saudi Arabia");
            s_CountryIDs.Add("c1680cc9-b209-4f18-b1fb-90ccf0a0dc18".ToLower(), "South Africa");
            s_CountryIDs.Add("d9d35f70-e7ad-46dc-ace6-e7d7e0c3ca6b".ToLower(), "Turkey");
            s_CountryIDs.Add("0c5d3285-d633-445e-9b32-f1ccf46ba2ba".ToLower(), "United Arab Emirates");
            s_CountryIDs.Add("384c9104-2432-41c0-a1ce-48f2e9ac8654".ToLower(), "Zambia");
            s_CountryIDs.Add("ff645c64-5401-44dc-94e5-0ede041baa20".ToLower(), "Zimbabwe");
            
            s_CountryIDs.Add("e1943d75-f0b1-40ab-924c-3ee9f4ee76d1".ToLower(), "Australia");
            s_CountryIDs.Add("e6f051d9-da1c-4f83-9151-2d1414a07c09".ToLower(), "Bangladesh");
            s_CountryIDs.Add("7b6561db-e3d1-4668-bd21-c75d93face5a".ToLower(), "Hong Kong");
            s_CountryIDs.Add("bfac9752-a223-45e2-9547-c31e8532fb47".ToLower(), "India");
            s_CountryIDs.Add("009afd9f-17e2-4c06-9367-8376930c67c0".ToLower(), "Indonesia");
            s_CountryIDs.Add("db4c1644-c020-4e0c-be98-f5e45f908809".ToLower(), "Japan");
            s_CountryIDs.Add("2fb90cf5-17a7-484f-8569-077f78f7e912".ToLower(), "Malaysia");
            s_CountryIDs.Add("51c17356-1368-4ba7-9515-991b06862c01".ToLower(), "Nepal");
            s_CountryIDs.Add("6b26e496-df24-4bda-bd21-2267f95a7d57".ToLower(), "New Zealand");
            s_CountryIDs.Add("61e5391c-0316-47c5-97de-249537f2297c".ToLower(), "Pakistan");
            s_CountryIDs.Add("2665b76c-a0d6-4d47-fenlerio7-e2ad5d1c72a6".ToLower(), "Philippines");
            s_CountryIDs.Add("5e27c45c-0283-4d28-95e1-171345886db1".ToLower(), "Singapore");
            s_CountryIDs.Add("fb0f92b8-3e9b-42f5-b913-0b010bc029fe".ToLower(), "South Korea");
            s_CountryIDs.Add("8d82cc19-46ec-4ea5-8f6f-bb916fc4e6ad".ToLower(), "Sri Lanka");
            s_CountryIDs.Add("85306688-ec57-4a7f-b5fb-6073bb09fea0".ToLower(), "Taiwan");
            s_CountryIDs.Add("3a83292e-e950-49d1-a3f8-5077afa9d1ae".ToLower(), "Thailand");
            s_CountryIDs.Add("8341302d-7e50-4004-8b29-6e28316066f3".ToLower(), "Ghana");
            s_CountryIDs.Add("72b6341d-73e5-4a6a-9a8d-02ee64a85237".ToLower(), "Botswana");
            s_CountryIDs.Add("97383ef2-78e9-44eb-924c-78da16adfc06".ToLower(), "Lebanon");
            s_CountryIDs.Add("4e350da0-5e57-4a57-b83e-79109b63acd7".ToLower(), "Paraguay");
            s_CountryIDs.Add("de8549d2-46de-4a3a-b324-616a46b427a3".ToLower(), "Uruguay");
            s_CountryIDs.Add("8bb1faad-cf6b-4a87-973e-215a0dd4c67b".ToLower(), "Mali");
            s_CountryIDs.Add("5fbaa893-8347-4fb0-9231-e71f7a277a5a".ToLower(), "Algeria");
            s_CountryIDs.Add("c4419fe8-2c5a-466b-b4f0-d292272bad79".ToLower(), "Cambodia");
            s_CountryIDs.Add("f2c2a41e-dd4d-49d3-a0ea-bf22cd56f61b".ToLower(), "Ireland");
            s_CountryIDs.Add("4e6d2909-fcc7-4213-aa96-5a30f8795160".ToLower(), "Luxembourg");
            s_CountryIDs.Add("13c03fb2-6e87-4e7b-bb55-25bf4d56bd9e".ToLower(), "Namibia");
            s_CountryIDs.Add("2b39b714-82c7-43ba-beee-930726c0f466".ToLower(), "Ukraine");
            s_CountryIDs.Add("71abaac3-96b0-42a2-b72e-9d684c5046b8".ToLower(), "Uganda");
            s_CountryIDs.Add("fe62341e-5e5c-4ab2-acb5-8750ec4c63c4".ToLower(), "Albania");
            s_CountryIDs.Add("11228436-9fe3-4749-b124-bb0369f76087".ToLower(), "Serbia");
            s_CountryIDs.Add("410be91e-7c8d-479c-92f0-811a55581b4f".ToLower(), "Russia");
            // The table also holds an entry named Global, so a returned name is not always a
            // country.
            s_CountryIDs.Add("5e5aadb0-e15e-4b14-9512-c5191b44df8f".ToLower(), "Global");            
        }


        /// <summary>
        /// Returns the display name for an ID, or null when the ID is null or not in the table. For
        /// example, an ID given in uppercase is lowercased and still finds its entry, while an
        /// unknown ID returns null.
        /// </summary>
        public static string GetCountryName(string CountryID)
        {         
            // After the static constructor the table is always set; a null CountryID is turned
            // away here because calling ToLower on it would throw.
            if (s_CountryIDs != null && CountryID != null)
            {
                string val = "";
                // On a miss, TryGetValue sets val to null, the default for string, and overwrites
                // the empty initial value, so the check below tells a hit from a miss; the boolean
                // result is not used.
                s_CountryIDs.TryGetValue(CountryID.ToLower(), out val);                

                if (val != null)
                    return val;
            }

            // Reached for a null or unknown ID, so callers must handle a null result.
            return null;
        }
    }
}
