-- The company database `demo` for the stand-in services: system tables (s6_*), the procedures
-- the add-in calls (getmapping, getrole, getflow, getonlycolmapping, getonlytablemapping),
-- the account `dalvinor` and the seed users. Load as root: mariadb < stubs/schema.sql (re-runnable).
SET NAMES utf8mb4;

CREATE USER IF NOT EXISTS 'dalvinor'@'localhost' IDENTIFIED BY 'dalvinor';
CREATE USER IF NOT EXISTS 'dalvinor'@'127.0.0.1' IDENTIFIED BY 'dalvinor';
CREATE USER IF NOT EXISTS 'dalvinor'@'%' IDENTIFIED BY 'dalvinor';
ALTER USER 'dalvinor'@'localhost' IDENTIFIED BY 'dalvinor';
ALTER USER 'dalvinor'@'127.0.0.1' IDENTIFIED BY 'dalvinor';
ALTER USER 'dalvinor'@'%' IDENTIFIED BY 'dalvinor';
GRANT ALL PRIVILEGES ON demo.* TO 'dalvinor'@'localhost';
GRANT ALL PRIVILEGES ON demo.* TO 'dalvinor'@'127.0.0.1';
GRANT ALL PRIVILEGES ON demo.* TO 'dalvinor'@'%';
FLUSH PRIVILEGES;

DROP DATABASE IF EXISTS demo;
CREATE DATABASE demo CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
USE demo;

-- Every table starts with these system columns (createDT in stubs/DbClass.cs writes the same).
-- 用户
CREATE TABLE s6_user (
  s_uid int NOT NULL AUTO_INCREMENT PRIMARY KEY COMMENT 'uid',
  s_author varchar(50) NULL COMMENT '创建人',
  s_modifier varchar(50) NULL COMMENT '修改人',
  s_created_at datetime NULL DEFAULT current_timestamp() COMMENT '创建时间',
  s_updated_at datetime NULL DEFAULT current_timestamp() ON UPDATE current_timestamp() COMMENT '更新时间',
  name varchar(100) NULL COMMENT '名称',
  s_dep int NULL COMMENT '部门',
  remark varchar(255) NULL COMMENT '备注',
  s_isdel tinyint NULL DEFAULT 0 COMMENT '删除',
  s_flow int NULL COMMENT '审批流',
  s_isapprove tinyint NULL DEFAULT 0 COMMENT '审批状态',
  user_name varchar(50) NOT NULL COMMENT '用户名',
  password varchar(64) NOT NULL COMMENT '密码',
  company varchar(50) NULL DEFAULT 'demo' COMMENT '公司',
  is_admin tinyint NULL DEFAULT 0 COMMENT '管理员',
  power varchar(50) NULL DEFAULT '' COMMENT '功能权限',
  UNIQUE KEY user_name (user_name)
) ENGINE=InnoDB COMMENT='用户';

-- 用户表权限: one row per user and table. currentList = (tablename, role, defrole),
-- roles = (tablename AS roles, roletype), wherestr = (tablename, wherestr) where not empty.
-- role/defrole: 2 all rows, 1 own department, 0 own rows; roletype bits: 8 下载 4 上传 2 删除 1 修改.
CREATE TABLE s6_user_table (
  s_uid int NOT NULL AUTO_INCREMENT PRIMARY KEY COMMENT 'uid',
  s_author varchar(50) NULL COMMENT '创建人',
  s_modifier varchar(50) NULL COMMENT '修改人',
  s_created_at datetime NULL DEFAULT current_timestamp() COMMENT '创建时间',
  s_updated_at datetime NULL DEFAULT current_timestamp() ON UPDATE current_timestamp() COMMENT '更新时间',
  name varchar(100) NULL COMMENT '名称',
  s_dep int NULL COMMENT '部门',
  remark varchar(255) NULL COMMENT '备注',
  s_isdel tinyint NULL DEFAULT 0 COMMENT '删除',
  s_flow int NULL COMMENT '审批流',
  s_isapprove tinyint NULL DEFAULT 0 COMMENT '审批状态',
  user_name varchar(50) NOT NULL COMMENT '用户名',
  tablename varchar(64) NOT NULL DEFAULT '' COMMENT '表名',
  role int NOT NULL DEFAULT 1 COMMENT '数据范围',
  defrole int NOT NULL DEFAULT 1 COMMENT '默认范围',
  roletype int NOT NULL DEFAULT 0 COMMENT '操作权限',
  wherestr varchar(255) NULL DEFAULT '' COMMENT '行筛选',
  CONSTRAINT user_table_user_foreign FOREIGN KEY (user_name) REFERENCES s6_user (user_name)
) ENGINE=InnoDB COMMENT='用户表权限';

CREATE TABLE s6_choiceset (
  s_uid int NOT NULL AUTO_INCREMENT PRIMARY KEY COMMENT 'uid',
  s_author varchar(50) NULL COMMENT '创建人',
  s_modifier varchar(50) NULL COMMENT '修改人',
  s_created_at datetime NULL DEFAULT current_timestamp() COMMENT '创建时间',
  s_updated_at datetime NULL DEFAULT current_timestamp() ON UPDATE current_timestamp() COMMENT '更新时间',
  name varchar(100) NULL COMMENT '名称',
  s_dep int NULL COMMENT '部门',
  remark varchar(255) NULL COMMENT '备注',
  s_isdel tinyint NULL DEFAULT 0 COMMENT '删除',
  s_flow int NULL COMMENT '审批流',
  s_isapprove tinyint NULL DEFAULT 0 COMMENT '审批状态',
  tablename varchar(64) NOT NULL COMMENT '表名',
  colname varchar(64) NOT NULL COMMENT '列名',
  choice_value varchar(255) NULL COMMENT '选项'
) ENGINE=InnoDB COMMENT='选项设置';

-- column_value: the columns (comma separated) the foreign-key picker shows for a table.
CREATE TABLE s6_col_show (
  s_uid int NOT NULL AUTO_INCREMENT PRIMARY KEY COMMENT 'uid',
  s_author varchar(50) NULL COMMENT '创建人',
  s_modifier varchar(50) NULL COMMENT '修改人',
  s_created_at datetime NULL DEFAULT current_timestamp() COMMENT '创建时间',
  s_updated_at datetime NULL DEFAULT current_timestamp() ON UPDATE current_timestamp() COMMENT '更新时间',
  name varchar(100) NULL COMMENT '名称',
  s_dep int NULL COMMENT '部门',
  remark varchar(255) NULL COMMENT '备注',
  s_isdel tinyint NULL DEFAULT 0 COMMENT '删除',
  s_flow int NULL COMMENT '审批流',
  s_isapprove tinyint NULL DEFAULT 0 COMMENT '审批状态',
  tablename varchar(64) NOT NULL COMMENT '表名',
  column_value varchar(255) NOT NULL COMMENT '显示列'
) ENGINE=InnoDB COMMENT='关联显示列';

CREATE TABLE s6_flow_process (
  s_uid int NOT NULL AUTO_INCREMENT PRIMARY KEY COMMENT 'uid',
  s_author varchar(50) NULL COMMENT '创建人',
  s_modifier varchar(50) NULL COMMENT '修改人',
  s_created_at datetime NULL DEFAULT current_timestamp() COMMENT '创建时间',
  s_updated_at datetime NULL DEFAULT current_timestamp() ON UPDATE current_timestamp() COMMENT '更新时间',
  name varchar(100) NULL COMMENT '名称',
  s_dep int NULL COMMENT '部门',
  remark varchar(255) NULL COMMENT '备注',
  s_isdel tinyint NULL DEFAULT 0 COMMENT '删除',
  s_flow int NULL COMMENT '审批流',
  s_isapprove tinyint NULL DEFAULT 0 COMMENT '审批状态',
  s_sname varchar(100) NOT NULL COMMENT '流程名称',
  tablename varchar(64) NULL DEFAULT '' COMMENT '关联表',
  UNIQUE KEY s_sname (s_sname)
) ENGINE=InnoDB COMMENT='审批流程';

CREATE TABLE s6_flow_node (
  s_uid int NOT NULL AUTO_INCREMENT PRIMARY KEY COMMENT 'uid',
  s_author varchar(50) NULL COMMENT '创建人',
  s_modifier varchar(50) NULL COMMENT '修改人',
  s_created_at datetime NULL DEFAULT current_timestamp() COMMENT '创建时间',
  s_updated_at datetime NULL DEFAULT current_timestamp() ON UPDATE current_timestamp() COMMENT '更新时间',
  name varchar(100) NULL COMMENT '名称',
  s_dep int NULL COMMENT '部门',
  remark varchar(255) NULL COMMENT '备注',
  s_isdel tinyint NULL DEFAULT 0 COMMENT '删除',
  s_flow int NULL COMMENT '审批流',
  s_isapprove tinyint NULL DEFAULT 0 COMMENT '审批状态',
  process_id int NOT NULL COMMENT '流程编号',
  node_name varchar(100) NOT NULL COMMENT '节点名称',
  node_order int NOT NULL DEFAULT 1 COMMENT '节点顺序',
  approver varchar(50) NULL COMMENT '审批人',
  CONSTRAINT process_id_foreign FOREIGN KEY (process_id) REFERENCES s6_flow_process (s_uid)
) ENGINE=InnoDB COMMENT='审批节点';

-- from_node / to_node hold s6_flow_node.s_uid.
CREATE TABLE s6_flow_branches (
  s_uid int NOT NULL AUTO_INCREMENT PRIMARY KEY COMMENT 'uid',
  s_author varchar(50) NULL COMMENT '创建人',
  s_modifier varchar(50) NULL COMMENT '修改人',
  s_created_at datetime NULL DEFAULT current_timestamp() COMMENT '创建时间',
  s_updated_at datetime NULL DEFAULT current_timestamp() ON UPDATE current_timestamp() COMMENT '更新时间',
  name varchar(100) NULL COMMENT '名称',
  s_dep int NULL COMMENT '部门',
  remark varchar(255) NULL COMMENT '备注',
  s_isdel tinyint NULL DEFAULT 0 COMMENT '删除',
  s_flow int NULL COMMENT '审批流',
  s_isapprove tinyint NULL DEFAULT 0 COMMENT '审批状态',
  process_id int NOT NULL COMMENT '流程编号',
  from_node int NOT NULL COMMENT '起始节点',
  to_node int NOT NULL COMMENT '目标节点',
  condition_str varchar(255) NULL DEFAULT '' COMMENT '分支条件',
  CONSTRAINT branch_process_id_foreign FOREIGN KEY (process_id) REFERENCES s6_flow_process (s_uid)
) ENGINE=InnoDB COMMENT='审批分支';

-- A password written in plain text (e.g. a user added from the sheet) is stored as its SHA2.
DELIMITER //
CREATE TRIGGER s6_user_bi BEFORE INSERT ON s6_user FOR EACH ROW
BEGIN
  IF NEW.password NOT REGEXP '^[0-9a-f]{64}$' THEN SET NEW.password = SHA2(NEW.password, 256); END IF;
END//
CREATE TRIGGER s6_user_bu BEFORE UPDATE ON s6_user FOR EACH ROW
BEGIN
  IF NEW.password NOT REGEXP '^[0-9a-f]{64}$' THEN SET NEW.password = SHA2(NEW.password, 256); END IF;
END//
DELIMITER ;

INSERT INTO s6_user (s_author, name, s_dep, user_name, password, company, is_admin, power) VALUES
  ('admin', '管理员', 1, 'admin', SHA2('admin123', 256), 'demo', 1, 'aaaaaaaa'),
  ('admin', '用户一', 2, 'user1', SHA2('user123', 256), 'demo', 0, 'abbbbbbb');
INSERT INTO s6_user_table (s_author, s_dep, user_name, tablename, role, defrole, roletype, wherestr) VALUES
  ('admin', 1, 'user1', '', 1, 1, 0, '');
INSERT INTO s6_flow_process (s_uid, s_author, s_dep, s_sname, tablename, remark) VALUES
  (1, 'admin', 1, '费用报销审批', '', '示例流程');
INSERT INTO s6_flow_node (s_uid, s_author, s_dep, process_id, node_name, node_order, approver) VALUES
  (1, 'admin', 1, 1, '部门审批', 1, 'user1'),
  (2, 'admin', 1, 1, '财务审核', 2, 'admin'),
  (3, 'admin', 1, 1, '总经理审批', 3, 'admin');
INSERT INTO s6_flow_branches (s_author, s_dep, process_id, from_node, to_node, condition_str) VALUES
  ('admin', 1, 1, 1, 2, ''),
  ('admin', 1, 1, 2, 3, '金额>=10000');

-- ---------------------------------------------------------------- result-set helpers
DELIMITER //
-- mapping: one row per column of every base table of this database.
CREATE PROCEDURE rs_mapping()
BEGIN
  DECLARE db varchar(64) DEFAULT DATABASE();
  SELECT c.TABLE_NAME, c.COLUMN_NAME, c.COLUMN_COMMENT AS COLUMN_CN, c.DATA_TYPE,
    CASE WHEN c.CHARACTER_MAXIMUM_LENGTH IS NOT NULL THEN CAST(c.CHARACTER_MAXIMUM_LENGTH AS char)
         WHEN c.DATA_TYPE IN ('decimal', 'float', 'double') THEN
              IF(c.NUMERIC_SCALE IS NULL, '', CONCAT(c.NUMERIC_PRECISION, ',', c.NUMERIC_SCALE))
         WHEN c.NUMERIC_PRECISION IS NOT NULL THEN CAST(c.NUMERIC_PRECISION AS char)
         ELSE '' END AS length,
    IFNULL(CONCAT(f.REFERENCED_TABLE_NAME, '.', f.REFERENCED_COLUMN_NAME), '') AS reference,
    c.IS_NULLABLE,
    COALESCE(f.CONSTRAINT_NAME, u.CONSTRAINT_NAME, '') AS CONSTRAINT_NAME,
    CASE WHEN c.COLUMN_DEFAULT IS NULL OR c.COLUMN_DEFAULT = 'NULL' THEN ''
         WHEN c.COLUMN_DEFAULT LIKE '''%''' THEN
              REPLACE(SUBSTRING(c.COLUMN_DEFAULT, 2, CHAR_LENGTH(c.COLUMN_DEFAULT) - 2), '''''', '''')
         ELSE c.COLUMN_DEFAULT END AS defaultvalue,
    f.REFERENCED_TABLE_NAME AS referencetable,
    f.REFERENCED_COLUMN_NAME AS referencecol
  FROM information_schema.COLUMNS c
  JOIN information_schema.TABLES t
    ON t.TABLE_SCHEMA = c.TABLE_SCHEMA AND t.TABLE_NAME = c.TABLE_NAME AND t.TABLE_TYPE = 'BASE TABLE'
  LEFT JOIN (SELECT * FROM (
      SELECT k.TABLE_NAME, k.COLUMN_NAME, k.CONSTRAINT_NAME, k.REFERENCED_TABLE_NAME, k.REFERENCED_COLUMN_NAME,
             ROW_NUMBER() OVER (PARTITION BY k.TABLE_NAME, k.COLUMN_NAME ORDER BY k.CONSTRAINT_NAME) AS rn
      FROM information_schema.KEY_COLUMN_USAGE k
      WHERE k.TABLE_SCHEMA = db AND k.REFERENCED_TABLE_NAME IS NOT NULL) x WHERE x.rn = 1) f
    ON f.TABLE_NAME = c.TABLE_NAME AND f.COLUMN_NAME = c.COLUMN_NAME
  LEFT JOIN (SELECT * FROM (
      SELECT k.TABLE_NAME, k.COLUMN_NAME, k.CONSTRAINT_NAME,
             ROW_NUMBER() OVER (PARTITION BY k.TABLE_NAME, k.COLUMN_NAME ORDER BY k.CONSTRAINT_NAME) AS rn
      FROM information_schema.KEY_COLUMN_USAGE k
      JOIN information_schema.TABLE_CONSTRAINTS tc
        ON tc.CONSTRAINT_SCHEMA = k.CONSTRAINT_SCHEMA AND tc.TABLE_NAME = k.TABLE_NAME
       AND tc.CONSTRAINT_NAME = k.CONSTRAINT_NAME AND tc.CONSTRAINT_TYPE = 'UNIQUE'
      WHERE k.TABLE_SCHEMA = db) y WHERE y.rn = 1) u
    ON u.TABLE_NAME = c.TABLE_NAME AND u.COLUMN_NAME = c.COLUMN_NAME
  WHERE c.TABLE_SCHEMA = db
  ORDER BY c.TABLE_NAME, c.ORDINAL_POSITION;
END//

-- tablemapping: item = table comment (the sheet name), itemvalue = table name.
-- A missing comment gives the table name; a comment used twice gets the table name appended.
CREATE PROCEDURE rs_tablemapping(with_sys tinyint)
BEGIN
  DECLARE db varchar(64) DEFAULT DATABASE();
  SELECT IF(z.n > 1, CONCAT(z.cm, '(', z.TABLE_NAME, ')'), z.cm) AS item, z.TABLE_NAME AS itemvalue
  FROM (SELECT t.TABLE_NAME, IF(t.TABLE_COMMENT = '', t.TABLE_NAME, t.TABLE_COMMENT) AS cm,
               COUNT(*) OVER (PARTITION BY IF(t.TABLE_COMMENT = '', t.TABLE_NAME, t.TABLE_COMMENT)) AS n
        FROM information_schema.TABLES t
        WHERE t.TABLE_SCHEMA = db AND t.TABLE_TYPE = 'BASE TABLE'
          AND (with_sys = 1 OR t.TABLE_NAME NOT LIKE 's6\_%')) z
  ORDER BY z.TABLE_NAME;
END//

-- ---------------------------------------------------------------- procedures the add-in calls
-- Admin: 0 currentList, 1 choiceset, 2 mapping, 3 tablemapping (all tables), 4 col_show.
CREATE PROCEDURE getmapping(u varchar(50))
BEGIN
  SELECT '' AS tablename, 2 AS role, 2 AS defrole;
  SELECT tablename, colname, choice_value FROM s6_choiceset WHERE s_isdel = 0 ORDER BY s_uid;
  CALL rs_mapping();
  CALL rs_tablemapping(1);
  SELECT tablename, column_value FROM s6_col_show WHERE s_isdel = 0 ORDER BY s_uid;
END//

-- Plain user: the same five (tablemapping without s6_ tables), 5 roles, 6 wherestr.
-- A user without rows in s6_user_table gets the default row ('', 0, 0): own rows only.
CREATE PROCEDURE getrole(u varchar(50))
BEGIN
  SELECT tablename, role, defrole FROM (
    SELECT tablename, role, defrole, s_uid AS k FROM s6_user_table WHERE user_name = u AND s_isdel = 0
    UNION ALL
    SELECT '', 0, 0, 2147483647 FROM DUAL
      WHERE NOT EXISTS (SELECT 1 FROM s6_user_table WHERE user_name = u AND s_isdel = 0)) a
  ORDER BY k;
  SELECT tablename, colname, choice_value FROM s6_choiceset WHERE s_isdel = 0 ORDER BY s_uid;
  CALL rs_mapping();
  CALL rs_tablemapping(0);
  SELECT tablename, column_value FROM s6_col_show WHERE s_isdel = 0 ORDER BY s_uid;
  SELECT tablename AS roles, roletype FROM s6_user_table
    WHERE user_name = u AND s_isdel = 0 AND tablename <> '' ORDER BY s_uid;
  SELECT tablename, wherestr FROM s6_user_table
    WHERE user_name = u AND s_isdel = 0 AND tablename <> '' AND IFNULL(wherestr, '') <> '' ORDER BY s_uid;
END//

CREATE PROCEDURE getflow(u varchar(50))
BEGIN
  SELECT * FROM s6_flow_process WHERE s_isdel = 0 ORDER BY s_uid;
  SELECT * FROM s6_flow_node WHERE s_isdel = 0 ORDER BY process_id, node_order, s_uid;
  SELECT * FROM s6_flow_branches WHERE s_isdel = 0 ORDER BY process_id, s_uid;
END//

CREATE PROCEDURE getonlycolmapping(u varchar(50))
BEGIN
  CALL rs_mapping();
END//

CREATE PROCEDURE getonlytablemapping(u varchar(50))
BEGIN
  CALL rs_tablemapping(1);
  CALL rs_mapping();
END//
DELIMITER ;
