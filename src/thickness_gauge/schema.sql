-- The measurement database: one row in Groups for each measured group, its values in Data.
CREATE TABLE Groups (GID INTEGER PRIMARY KEY, Timer DATETIME, Velocity DOUBLE, Sensor TEXT, Material TEXT, Remark TEXT, Units TEXT);
CREATE TABLE Data (GID INTEGER, Data DOUBLE);
