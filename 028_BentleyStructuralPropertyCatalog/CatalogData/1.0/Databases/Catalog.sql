-- The catalogue database (SQLite file read through the SQL CE stand-in). Remake it with:
--   rm -f Catalog.sdf && python3 -c "import sqlite3; sqlite3.connect('Catalog.sdf').executescript(open('Catalog.sql').read())"
CREATE TABLE W_Shapes (REC_ID INTEGER PRIMARY KEY, Designation NVARCHAR(50), d FLOAT, bf FLOAT, tf FLOAT, tw FLOAT, W FLOAT, Obsolete BIT DEFAULT 0, Published BIT DEFAULT 1);
INSERT INTO W_Shapes (Designation, d, bf, tf, tw, W) VALUES ('W10X49', 9.98, 10.0, 0.56, 0.34, 49);
INSERT INTO W_Shapes (Designation, d, bf, tf, tw, W) VALUES ('W12X26', 12.2, 6.49, 0.38, 0.23, 26);
INSERT INTO W_Shapes (Designation, d, bf, tf, tw, W) VALUES ('W14X22', 13.7, 5.0, 0.335, 0.23, 22);
CREATE TABLE S_Shapes (REC_ID INTEGER PRIMARY KEY, Designation NVARCHAR(50), d FLOAT, bf FLOAT, tf FLOAT, tw FLOAT, W FLOAT, Obsolete BIT DEFAULT 0, Published BIT DEFAULT 1);
INSERT INTO S_Shapes (Designation, d, bf, tf, tw, W) VALUES ('S10X35', 10.0, 4.94, 0.491, 0.594, 35);
INSERT INTO S_Shapes (Designation, d, bf, tf, tw, W) VALUES ('S8X23', 8.0, 4.17, 0.425, 0.441, 23);
CREATE TABLE Steel_ASTM (REC_ID INTEGER PRIMARY KEY, Name NVARCHAR(50), E FLOAT, Fy FLOAT, Fu FLOAT, Rho FLOAT, Obsolete BIT DEFAULT 0, Published BIT DEFAULT 1);
INSERT INTO Steel_ASTM (Name, E, Fy, Fu, Rho) VALUES ('A36', 29000, 36, 58, 7849);
INSERT INTO Steel_ASTM (Name, E, Fy, Fu, Rho) VALUES ('A992', 29000, 50, 65, 7849);
INSERT INTO Steel_ASTM (Name, E, Fy, Fu, Rho) VALUES ('A572-50', 29000, 50, 65, 7849);
